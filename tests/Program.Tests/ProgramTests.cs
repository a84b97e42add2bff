/*
 * Runs the built program in a child process with a chosen locale and PATH, and checks its standard
 * output and exit code. Under en_US the page text is expected twice, under C once; non-image
 * input, wrong argument counts, missing files and a PATH without tesseract each get their own
 * output and code.
 */
using System;
using System.Diagnostics;
using System.Text;
using Xunit;

public class ProgramTests
{
    const string Pages = "First page text\n\nSecond page line\n\n";

    // Runs the built program as a user does and returns its standard output and exit code.
    static (string, int) Run(string lc_all, string path, params string[] args)
    {
        ProcessStartInfo info = new ProcessStartInfo(Environment.ProcessPath);
        // Relative arguments such as pages.tif and Program.dll resolve against the test output
        // folder.
        info.WorkingDirectory = AppContext.BaseDirectory;
        info.ArgumentList.Add("Program.dll");
        foreach (string arg in args) info.ArgumentList.Add(arg);
        info.Environment["LC_ALL"] = lc_all;
        // Null keeps the inherited PATH; a bogus directory hides the tesseract command.
        if (path != null) info.Environment["PATH"] = path;
        info.RedirectStandardOutput = true;
        // UTF-8 decoding is needed to compare the Japanese messages.
        info.StandardOutputEncoding = Encoding.UTF8;
        using Process process = Process.Start(info);
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return (output, process.ExitCode);
    }

    [Fact]
    public void PrintsEveryPageForTheSystemLanguageThenEnglish()
    {
        Assert.Equal((Pages + Pages, 0), Run("en_US.UTF-8", null, "pages.tif"));
    }

    [Fact]
    public void RecognitionFailures()
    {
        // No language pack for the invariant culture: only the English pass prints.
        Assert.Equal((Pages, 0), Run("C.UTF-8", null, "pages.tif"));
        // A JSON file is no image, so recognition fails with empty output.
        Assert.Equal(("", 1), Run("en_US.UTF-8", null, "Program.runtimeconfig.json"));
    }

    [Fact]
    public void ErrorsExitWithMinusOne()
    {
        // An exit code of -1 reads back as 255, since only its low byte survives.
        Assert.Equal(("error:filename\n", 255), Run("en_US.UTF-8", null));
        Assert.Equal(("error:filename\n", 255), Run("en_US.UTF-8", null, "pages.tif", "pages.tif"));
        var (output, code) = Run("en_US.UTF-8", null, "missing.tif");
        Assert.EndsWith("\nファイルのオープンに失敗しました。\n", output);
        Assert.Equal(255, code);
        (output, code) = Run("en_US.UTF-8", "/nonexistent", "pages.tif");
        Assert.EndsWith("\nMicrosoft Office 2003又はMicrosoft Office 2007を「完全インストール」にてインストールする必要があるかもしれません。\n", output);
        Assert.Equal(255, code);
    }
}

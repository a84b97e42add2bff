/*
 * Runs OCR on the single file named on the command line, in two passes: the system default
 * language first, then English. Each pass loads the file with Create and runs OCR. If that fails,
 * the pass reloads the file and tries once more with a different third argument. Each successful
 * pass prints the layout text of every image and adds one to a counter, and the counter decides
 * the exit code.
 */
using System;

using MODI;

namespace butterfly_OCR_wrapper
{
    class Program
    {
        /// <summary>
        /// Returns -1 for a wrong argument count, a failed first open, or an exception that escapes
        /// the inner handlers; 0 when at least one pass succeeded; 1 when both passes failed.
        /// </summary>
        static int Main(string[] args)
        {
            // 引数の取得
            int ocr_error;
            // Counts successful passes, from 0 to 2; at the end only zero versus nonzero matters.
            int convert_success_count = 0;
            if( args.Length != 1 ){
                Console.WriteLine("error:filename");
                return -1;
            }
            string name = args[0];
            
            try
            {
                // OCRのための書類管理オブジェクトの生成
                MODI.Document doc = new MODI.Document();
                
                // ファイルのオープン
                try
                {
                    doc.Create(name);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                    Console.WriteLine( "ファイルのオープンに失敗しました。" );
                    return -1;
                }
                
                // システム既定言語でのOCRの実行
                ocr_error = 0;
                try
                {
                    doc.OCR(MODI.MiLANGUAGES.miLANG_SYSTEMDEFAULT , true , false );
                }
                catch (Exception )
                {
                  ocr_error = 1;
                }
                // 失敗したが、2回目はうまくいくときがあったので、、、
                if ( ocr_error == 1 ){
                    try
                    {
                        ocr_error = 0;
                        doc.Create(name);
                        doc.OCR(MODI.MiLANGUAGES.miLANG_SYSTEMDEFAULT , true , true );
                    }
                    catch (Exception )
                    {
                        ocr_error = 1;
                    }
                }
                
                
                // OCR文章領域の取得と出力
                if( ocr_error == 0 ){
                    convert_success_count ++;
                    // Writes the layout text of each image in the document, one WriteLine per
                    // image, in index order.
                    for(int img_ix = 0; img_ix < doc.Images.Count; img_ix++ )
                    {
                        MODI.Image modi_img = (MODI.Image)doc.Images[img_ix];
                        Console.WriteLine( modi_img.Layout.Text );
                    }
                }
                
                // 英語OCRの実行
                ocr_error = 0;
                try
                {
                    // Create runs again so the English pass starts from a freshly loaded document
                    // rather than the one already recognized in the default language.
                    doc.Create(name);
                    doc.OCR(MODI.MiLANGUAGES.miLANG_ENGLISH , true , false );
                }
                catch (Exception )
                {
                  ocr_error = 1;
                }
                if ( ocr_error == 1 ){
                    try
                    {
                        ocr_error = 0;
                        doc.Create(name);
                        doc.OCR(MODI.MiLANGUAGES.miLANG_ENGLISH , true , true );
                    }
                    catch (Exception )
                    {
                        ocr_error = 1;
                    }
                }
                // OCR文章領域の取得と出力
                if( ocr_error == 0 ){
                    convert_success_count ++;
                    for(int img_ix = 0; img_ix < doc.Images.Count; img_ix++ )
                    {
                        MODI.Image modi_img = (MODI.Image)doc.Images[img_ix];
                        Console.WriteLine( modi_img.Layout.Text );
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine( "Microsoft Office 2003又はMicrosoft Office 2007を「完全インストール」にてインストールする必要があるかもしれません。" );
                return -1;
            }
            // For example, if the default pass fails both tries and English succeeds, the count is
            // 1 and the result is 0.
            if( convert_success_count != 0 ) return 0;
            return 1;
        }
    }
}

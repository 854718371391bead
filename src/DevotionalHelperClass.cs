/*
 * Static helpers shared across the app: text files in the app's personal folder, a user id cached
 * in memory and in a file or fetched from a web service, error reports sent to that service, and
 * two RenderScript routines that soften a bitmap. USERID, ServiceURL, PkgName, Theme and
 * ApplicationContext are process-wide fields that callers assign before use. The file, user-id and
 * reporting helpers swallow their own exceptions, so callers get empty results rather than errors.
 */
using Android.Content;
using Android.Graphics;
using Android.Renderscripts;
using System;
using System.IO;

namespace DrateRo.WelriTec
{
    class DevotionalHelperClass
    {
        /// <summary>
        /// Cached user id. Empty means not yet resolved, so GetUserID keeps retrying the file and
        /// the service until it holds a non-empty value.
        /// </summary>
        public static string USERID = string.Empty;
        /// <summary>
        /// Assigned to the service proxy on every call, so it must be set before GetUserID or
        /// ReportError run.
        /// </summary>
        public static string ServiceURL = string.Empty;
        /// <summary>
        /// Sent to the service when a new user id is requested.
        /// </summary>
        public static string PkgName = string.Empty;
        /// <summary>
        /// Read by HomeScreenAdapter.GetView, where 1 and 2 select its two row styles and any other
        /// value leaves the layout's own styling.
        /// </summary>
        public static int Theme = 2;
        /// <summary>
        /// Overwrites the named file in the personal folder. Any failure, including a null
        /// strContent, is ignored, so callers cannot tell whether the write happened.
        /// </summary>
        public static void SaveText(string strContent, string strFileName)
        {
            try
            {
                var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                var filePath = System.IO.Path.Combine(documentsPath, strFileName);
                System.IO.File.WriteAllText(filePath, strContent.ToString());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the whole file, or an empty string when the file is absent or reading fails, so
        /// empty also means nothing stored.
        /// </summary>
        public static string LoadText(string strFileName)
        {
            string DataStr = string.Empty;
            try
            {
                var documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                var filePath = System.IO.Path.Combine(documentsPath, strFileName);
                if (System.IO.File.Exists(filePath))
                {
                    DataStr = System.IO.File.ReadAllText(filePath);
                }
            }
            catch
            {
            }
            return DataStr;
        }
        /// <summary>
        /// Sends one error record with the user id and the local time as year-month-day and 24-hour
        /// time. The song and playback values pass through unchanged. Resolving the user id may
        /// call the service first. Exceptions are dropped, so reporting never throws back into the
        /// caller's catch block.
        /// </summary>
        public static void ReportError(string AppName, string AppPkgName, string ClassName, string MethodName, int SongID, int IsPlaying, int PlayAll, int Repeat, int RepeatAll, int BottomContent, string ErrorDetails)
        {
            try
            {
                DrateRo.WelriTec.com.teltevik.devotionalservices.WelriTecContentConfig svc = new com.teltevik.devotionalservices.WelriTecContentConfig();
                svc.Url = ServiceURL;
                svc.ReportError(GetUserID(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), AppName, AppPkgName, ClassName, MethodName, SongID, IsPlaying, PlayAll, Repeat, RepeatAll, BottomContent, ErrorDetails);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Resolves in order: memory cache, then the DevotionalUserID file, then the service's
        /// GetUserID, whose first cell of the first table is taken. The result is written to the
        /// file even when still empty, and an empty result leaves the cache unset, so the next call
        /// tries again.
        /// </summary>
        public static string GetUserID()
        {
            if (USERID == string.Empty)
            {
                try
                {
                    USERID = DevotionalHelperClass.LoadText("DevotionalUserID");
                    if (USERID == string.Empty)
                    {
                        DrateRo.WelriTec.com.teltevik.devotionalservices.WelriTecContentConfig svc = new com.teltevik.devotionalservices.WelriTecContentConfig();
                        svc.Url = ServiceURL;
                        System.Data.DataSet ds = svc.GetUserID(PkgName);
                        if (ds != null && ds.Tables.Count > 0)
                        {
                            USERID = ds.Tables[0].Rows[0][0].ToString();
                        }
                        DevotionalHelperClass.SaveText(USERID, "DevotionalUserID");
                    }
                }
                catch (System.Exception e)
                {
                }
            }
            return USERID;
        }
        /// <summary>
        /// BITMAP_SCALE shrinks the source before RenderScript work; RESIZE_SCALE shrinks that copy
        /// again for the intermediate pass in CreateResizedImage.
        /// </summary>
        private const float BITMAP_SCALE = 0.08f;
        private const float RESIZE_SCALE = 0.05f;
        /// <summary>
        /// Must be assigned before either image method runs, because it is handed to
        /// RenderScript.Create.
        /// </summary>
        public static Android.Content.Context ApplicationContext;
        /// <summary>
        /// Applies RenderScript's intrinsic blur on four 8-bit channels. The result bitmap is made
        /// from the source before the try, so if any RenderScript step throws, the caller still
        /// gets an unblurred image. On success the source bitmap is disposed, and callers must not
        /// reuse it.
        /// </summary>
        public static Bitmap CreateBlurredImage(Bitmap originalBitmap, int radius)
        {
            Bitmap blurredBitmap = Bitmap.CreateBitmap(originalBitmap);
            try
            {
                RenderScript renderScript = RenderScript.Create(ApplicationContext);
                Allocation blurInput = Allocation.CreateFromBitmap(renderScript, originalBitmap, Allocation.MipmapControl.MipmapFull, AllocationUsage.Script);
                Allocation blurOutput = Allocation.CreateTyped(renderScript, blurInput.Type);
                ScriptIntrinsicBlur blurScript = ScriptIntrinsicBlur.Create(renderScript, Element.U8_4(renderScript));
                blurScript.SetInput(blurInput);
                blurScript.SetRadius(radius);
                blurScript.ForEach(blurOutput);
                blurOutput.CopyTo(blurredBitmap);
                originalBitmap.Dispose();
                blurInput.Dispose();
                blurOutput.Dispose();
                blurScript.Dispose();
                renderScript.Dispose();
            }
            catch
            {
            }
            return blurredBitmap;
        }
        /// <summary>
        /// Softens by shrinking and regrowing. A 1000x500 source becomes an 80x40 input, is reduced
        /// bicubically to 4x2, then enlarged back to 80x40, so the result is 8% of the original
        /// size. The scaling before the try can throw to the caller; a failure inside the try
        /// returns the scaled image without the filter passes.
        /// </summary>
        public static Bitmap CreateResizedImage(Bitmap originalBitmap)
        {
            int w = Convert.ToInt32(Math.Round(originalBitmap.Width * BITMAP_SCALE));
            int h = Convert.ToInt32(Math.Round(originalBitmap.Height * BITMAP_SCALE));
            Bitmap inputBitmap = Bitmap.CreateScaledBitmap(originalBitmap, w, h, false);
            Bitmap outputBitmap = Bitmap.CreateBitmap(inputBitmap);
            try
            {
                RenderScript renderScript = RenderScript.Create(ApplicationContext);
                Allocation tmpIn = Allocation.CreateFromBitmap(renderScript, inputBitmap);
                Allocation tmpOut = Allocation.CreateFromBitmap(renderScript, outputBitmap);
                // Small inputs can fail here. A 100-pixel width gives w = 8 and 8 x 0.05 = 0.4,
                // which converts to 0, so the type cannot be created and the unfiltered bitmap is
                // returned.
                Android.Renderscripts.Type t = Android.Renderscripts.Type.CreateXY(renderScript, tmpIn.Element, Convert.ToInt32(w * RESIZE_SCALE), Convert.ToInt32(h * RESIZE_SCALE));
                Allocation tmpFinal = Allocation.CreateTyped(renderScript, t);
                ScriptIntrinsicResize theIntrinsic = ScriptIntrinsicResize.Create(renderScript);
                theIntrinsic.SetInput(tmpIn);
                // The first pass writes the tiny intermediate; the second reads it back up to the
                // scaled size, and the detail lost in between produces the softening.
                theIntrinsic.ForEach_bicubic(tmpFinal);
                theIntrinsic.SetInput(tmpFinal);
                theIntrinsic.ForEach_bicubic(tmpOut);
                tmpOut.CopyTo(outputBitmap);
                originalBitmap.Dispose();
                inputBitmap.Dispose();
                tmpIn.Dispose();
                tmpOut.Dispose();
                t.Dispose();
                tmpFinal.Dispose();
                theIntrinsic.Dispose();
                renderScript.Dispose();
            }
            catch
            {
            }
            return outputBitmap;
        }
    }
}

/*
 * Scans an 8-bit indexed bitmap for QR codes through a native library and parses its tagged text
 * output into codes. `scan` locks the bitmap, passes the raw pixel pointer to the native `scan`,
 * and decodes the filled buffer as UTF-8. Each `<Result>` block then becomes one `Code` holding
 * the `<Text>` content and the `<Position>` vertices. `buildEnv` forwards to the native
 * `buildEnv`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace ValvaLio
{
    public class Caller
    {
        /// <summary>
        /// The native call fills `szBuff` with at most `nBuffLen` bytes, and its C bool return is
        /// marshalled as a single byte.
        /// </summary>
        [DllImport("LBTQRCode.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "scan")]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool scan(IntPtr puchGray, int nWidth, int nStride, int nHeight, byte[] szBuff, int nBuffLen);

        [DllImport("LBTQRCode.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "buildEnv")]
        static extern void buildEnvDll();
        public static void buildEnv() => buildEnvDll();

        public struct Code
        {
            public string Content;
            public Point[] Verts;
        }
        public static bool scan(Bitmap Gray, out Code[] Result)
        {
            Result = new Code[0];
            // Any other format returns false before native code runs, and `Result` stays empty.
            if (Gray.PixelFormat != System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
            {
                MessageBox.Show("仅支持8位灰度图像");
                return false;
            }
            // The output is capped at 10,240 bytes. Unused bytes stay zero and decode as NUL
            // characters, which the tag searches skip over.
            byte[] szBuff = new byte[10 * 1024];
            // `Stride` can exceed `Width` because GDI+ pads each row to 4 bytes, so a width of 101
            // gives a stride of 104.
            System.Drawing.Imaging.BitmapData dat = Gray.LockBits(new Rectangle(0, 0, Gray.Width, Gray.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, Gray.PixelFormat);
            bool bRet = scan(dat.Scan0
                , dat.Width
                , dat.Stride
                , dat.Height
                , szBuff
                , szBuff.Length);
            Gray.UnlockBits(dat);
            string szResult = Encoding.GetEncoding("utf-8").GetString(szBuff);
            List<Code> ResultLst = new List<Code>();
            Code cd = new Code();
            // Each pass removes one `<Result>` block, so the next search finds the following
            // block. The loop ends when no complete block remains or a block's body is empty.
            while (true)
            {
                string strBody = getAndRemoveBody(ref szResult, "<Result>", "</Result>");
                if (strBody.Length <= 0) break;
                cd.Content = getBody(strBody, "<Text>", "</Text>");
                string[] szPoints = getBody(strBody, "<Position>", "</Position>").Split(';');
                // `cd` is a struct, so `Add` stores a copy, and `Verts` gets a new array on every
                // pass. For example, "10,20;30,40" yields two points. An entry without exactly one
                // comma becomes (0,0), and non-numeric parts make `int.Parse` throw.
                cd.Verts = new Point[szPoints.Length];
                for (int i = 0; i < szPoints.Length; i++)
                {
                    string[] szPos = szPoints[i].Split( ',');
                    if (szPos.Length == 2)
                    {
                        cd.Verts[i].X = int.Parse(szPos[0]);
                        cd.Verts[i].Y = int.Parse(szPos[1]);
                    }
                    else cd.Verts[i] = Point.Empty;
                }
                ResultLst.Add(cd);
            }
            Result = ResultLst.ToArray();
            return bRet;
        }

        /// <summary>
        /// Uses the first head tag and the first tail tag. If either is missing, or the tail comes
        /// before the head, it returns "" and leaves `str` unchanged.
        /// </summary>
        static string getAndRemoveBody(ref string str, string strHeadTag, string strTailTag)
        {
            string strRet = "";
            int nHead = str.IndexOf(strHeadTag);
            int nTial = str.IndexOf(strTailTag);
            if (nHead < nTial && nHead >= 0 && nTial < str.Length)
            {
                strRet = str.Substring(nHead + strHeadTag.Length, nTial - nHead - strHeadTag.Length);
                str = str.Remove(nHead, nTial - nHead + strTailTag.Length);
            }
            return strRet;
        }
        /// <summary>
        /// `nTagPos` selects the zero-based tagged pair. Each extra pass searches from the previous
        /// tail, and any missing tag returns "".
        /// </summary>
        static string getBody(string str, string strHeadTag, string strTailTag, int nTagPos = 0)
        {
            string strRet = "";
            int pos = 0;
            int nHead = str.IndexOf(strHeadTag, pos);
            pos = nHead;
            if (pos < 0) return strRet;
            int nTial = str.IndexOf(strTailTag, pos);
            pos = nTial;
            if (pos < 0) return strRet;
            for (int i = 0; i < nTagPos; i++)
            {
                nHead = str.IndexOf(strHeadTag, pos);
                pos = nHead;
                if (pos < 0) return strRet;
                nTial = str.IndexOf(strTailTag, pos);
                pos = nTial;
                if (pos < 0) return strRet;
            }
            if (nHead < nTial && nHead >= 0 && nTial < str.Length)
            {
                strRet = str.Substring(nHead + strHeadTag.Length, nTial - nHead - strHeadTag.Length);
            }
            return strRet;
        }
    }
}

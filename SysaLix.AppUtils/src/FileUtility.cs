/*
 * Copies the architecture-specific subfolder of the application base directory into the base
 * directory itself. The subfolder is x64 or x86, chosen by the process bitness. CopyDirectory
 * copies one folder level's files and then calls itself for each subfolder, creating target
 * folders as needed. Exceptions raised while copying are logged through LoggerHelper and not
 * rethrown.
 */
using SysaLix.Log;
using System;
using System.IO;

namespace SysaLix.AppUtils
{
    public static class FileUtility
    {
        public static void CopyDllFiles()
        {
            // Example: a 64-bit process based in C:\App\ copies C:\App\x64 and its subfolders into
            // C:\App\, overwriting files that already exist there.
            CopyDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Environment.Is64BitProcess ? "x64" : "x86"), AppDomain.CurrentDomain.BaseDirectory, true, true);
        }

        /// <summary>
        /// 拷贝文件夹所有文件
        /// </summary>
        /// <param name="sourceDirPath">拷贝来源目录</param>
        /// <param name="saveDirPath">保存目录</param>
        /// <param name="includeSubDir">包含子目录</param>
        public static void CopyDirectory(string sourceDirPath, string saveDirPath, bool includeSubDir = true, bool replaceExistedFile = true)
        {
            // A missing source returns silently, outside the try, so nothing is logged.
            if (!Directory.Exists(sourceDirPath))
                return;
            try
            {
                if (!Directory.Exists(saveDirPath))
                {
                    Directory.CreateDirectory(saveDirPath);
                }
                //获取目录下所有文件路径
                var filePaths = Directory.GetFiles(sourceDirPath);
                foreach (string filePath in filePaths)
                {
                    string fileName = Path.GetFileName(filePath);
                    //saveFilePath为保存文件的路径
                    string saveFilePath = saveDirPath + "\\" + fileName;
                    // With replaceExistedFile false, existing targets are skipped; otherwise
                    // File.Copy is called with overwrite so an existing file is replaced.
                    if (!File.Exists(saveFilePath) || replaceExistedFile)
                    {
                        File.Copy(filePath, saveFilePath, true);
                    }
                }
                if (includeSubDir)
                {
                    string[] dirPaths = Directory.GetDirectories(sourceDirPath);
                    foreach (string dirPath in dirPaths)
                    {
                        string dirName = Path.GetFileName(dirPath);
                        // Each recursive call has its own try, so a failure inside one subfolder
                        // is logged there and the remaining sibling folders are still copied.
                        string saveDir_Path = saveDirPath + "\\" + dirName;
                        //拷贝新增文件夹
                        CopyDirectory(dirPath, saveDir_Path, includeSubDir, replaceExistedFile);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerHelper.Error(ex.Message, ex);
            }
        }
    }
}

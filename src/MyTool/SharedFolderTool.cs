/*
 * Updates the running application from a network share. UpdateApplication drives the sequence:
 * downloadFile copies the first matching file from the share into NewRelease under the working
 * directory. moveNewFile2Path then moves the current exe into OldRelease and copies the new build
 * into its place. After the user confirms, Restart launches the new exe and closes the main
 * window. ConnectToSharedFolder is separate: it runs net use on the share path through
 * connectState, with quoteArgument protecting the command line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace 上位机控制程序1.MyTool
{
    class SharedFolderTool
    {
        /// <summary>
        /// 连接共享文件夹
        /// </summary>
        public static bool ConnectToSharedFolder()
        {
            // A failed attempt comes back as an exception from connectState, which the catch below
            // turns into false; a successful attempt ends the loop at once.
            try
            {
                bool state = false;
                int times = 0;
                do
                {
                    state = connectState(downloadPath, "", "");
                    times += 1;
                } while (times < 20 && state == false);
                if (!state)
                {
                    Console.WriteLine("连接远程电脑" + downloadPath + "失败，请检查名称是否正确");
                }
                else
                {
                    Console.WriteLine("连接成功");
                }
                return state;
            }
            catch (Exception ex)
            {
                Console.WriteLine(" 出现异常 " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Share root that downloadFile lists and ConnectToSharedFolder connects to.
        /// </summary>
        static string downloadPath = "\\\\updates.example\\下载路径\\PCSoftware";//下载路径
        /// <summary>
        /// Folder names start with a backslash because they are appended directly to
        /// Environment.CurrentDirectory.
        /// </summary>
        static string newFolderName = "\\NewRelease";
        static string oldFolderName = "\\OldRelease";
        static string TipFileName = "tip.txt";

        /// <returns>状态：成功或者失败</returns>
        private static bool connectState(string path, string userName, string passWord)
        {
            bool Flag = false;
            Process proc = new Process();
            try
            {
                proc.StartInfo.FileName = "net.exe";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.RedirectStandardInput = true;
                proc.StartInfo.RedirectStandardOutput = true;
                proc.StartInfo.RedirectStandardError = true;
                proc.StartInfo.CreateNoWindow = true;
                string dosLine;
                // Credentials are added only when both the user name and the password are
                // non-blank; otherwise net use runs with just the path.
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(passWord))
                {
                    dosLine = "use " + quoteArgument(path);
                }
                else
                {
                    dosLine = "use " + quoteArgument(path) + " " + quoteArgument(passWord) + " /user:" + quoteArgument(userName);
                }
                proc.StartInfo.Arguments = dosLine;
                proc.Start();
                // Standard input is closed right after start, so any prompt from net.exe reads end
                // of input instead of waiting.
                proc.StandardInput.Close();
                // Polls in one-second waits until the process exits, with no overall time limit.
                while (!proc.HasExited)
                {
                    proc.WaitForExit(1000);
                }
                string errormsg = proc.StandardError.ReadToEnd();
                proc.StandardError.Close();
                // Any text on standard error counts as failure and becomes the exception message.
                // Empty error output means success, whatever the exit code.
                if (string.IsNullOrEmpty(errormsg))
                {
                    Flag = true;
                }
                else
                {
                    throw new Exception(errormsg);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                proc.Close();
                proc.Dispose();
            }
            return Flag;
        }

        //把参数包在引号中，防止被当作多个参数或命令
        private static string quoteArgument(string value)
        {
            // Embedded double quotes are removed so the value cannot close the quoted argument
            // early. Trailing backslashes are then doubled, because the Windows command-line rules
            // halve a run of backslashes that comes before a quote. For example, abc\ has n = 1
            // and becomes "abc\\", which parses back to abc\. A null value becomes an empty quoted
            // argument.
            string s = (value ?? "").Replace("\"", "");
            int n = 0;
            while (n < s.Length && s[s.Length - 1 - n] == '\\')
            {
                n++;
            }
            return "\"" + s + new string('\\', n) + "\"";
        }

        public static bool downloadFile(string AppName)
        {
            DirectoryInfo folder = new DirectoryInfo(downloadPath);
            if (!folder.Exists)
            {
                return false;
            }
            // Takes the first file whose name ends with AppName, so a longer name with that suffix
            // also matches. Returns false if the share folder is missing or nothing matches.
            foreach (FileInfo file in folder.GetFiles())
            {
                Console.WriteLine("---" + file.Name);
                if (file.Name.EndsWith(AppName))
                {
                    FileStream inputStream = file.OpenRead();
                    string folderPath = Environment.CurrentDirectory + newFolderName;
                    if (!Directory.Exists(folderPath))
                    {
                        Directory.CreateDirectory(folderPath);
                    }
                    // FileMode.Create overwrites any earlier download with the same name.
                    FileStream outputStream = new FileStream(folderPath + "\\" + file.Name, FileMode.Create);
                    // The buffer is as large as the whole file, so the loop usually finishes in
                    // one read; an empty file produces an empty copy.
                    byte[] buffer = new byte[inputStream.Length];
                    int count = 0;
                    while ((count = inputStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        outputStream.Write(buffer, 0, count);
                    }
                    inputStream.Flush(); outputStream.Flush();
                    inputStream.Close(); outputStream.Close();
                    return true;
                }
            }
            return false;
        }

        public static void moveNewFile2Path(string soureFileName, string AppName)
        {
            string oldFolderPath = Environment.CurrentDirectory + oldFolderName;
            if (!Directory.Exists(oldFolderPath))
            {
                Directory.CreateDirectory(oldFolderPath);
            }
            // An older backup is deleted first because File.Move fails when the target already
            // exists. If the delete fails, the user is told to restart and the current exe is left
            // where it is.
            if (File.Exists(oldFolderPath + "\\" + AppName))
            {
                try
                {
                    File.Delete(oldFolderPath + "\\" + AppName);
                }
                catch
                {
                    MainWindow.TipMessage(0, "请重新启动");
                    return;
                }
            }
            // The current exe moves into OldRelease first, which frees its path for the copy
            // below; overwrite is on in case a file is still there.
            File.Move(soureFileName, oldFolderPath + "\\" + AppName);
            string folderPath = Environment.CurrentDirectory + newFolderName;
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            File.Copy(folderPath + "\\" + AppName, soureFileName, true);
        }
        public static void Restart(string soureFileName, MainWindow mw)
        {
            Process.Start(soureFileName);
            mw.Close();
        }
        public static void UpdateApplication(MainWindow mw)
        {
            // The target path is the current exe's folder plus the APPName resource value and
            // .exe, not the running file's own name.
            string soureFileName = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
            ResourceDictionary r = Application.Current.Resources.MergedDictionaries[0];
            string appName = (string)r["APPName"] + ".exe";
            soureFileName = Path.GetDirectoryName(soureFileName) + "\\" + appName;
            if (downloadFile(appName))
            {
                moveNewFile2Path(soureFileName, appName);
                // Restarts only when MainWindow.Show_isokWindow returns true; otherwise the copied
                // build stays at soureFileName.
                if (MainWindow.Show_isokWindow("更新完成是否重启"))
                {
                    Restart(soureFileName, mw);
                }
            }
        }
    }
}

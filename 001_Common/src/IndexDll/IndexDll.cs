/*
 * Runs Common.CreateIndex for users of UserType 1, copies the results from savePath to TargetPath,
 * and appends the outcome to a log file. createIndex reads the user rows through an NBearLite
 * Database. It makes one shared "WholeDbIndex" folder for the first row with IsWholeDb true, and
 * one folder per SuperUserID for every other row. CopyFolderTo then mirrors the tree, and DateDiff
 * turns the elapsed time into seconds for the log. Because the class derives from
 * MarshalByRefObject, callers in another AppDomain work on the instance by reference.
 */
using System;
using System.Collections.Generic;
using NBearLite;
using NBear;
using System.IO;
using System.Configuration;
using System.Data;

namespace IndexDll
{
    public class IndexDll:MarshalByRefObject
    {
        public void createIndexTest()
        {
        }
        public void createIndex(string savePath, string TargetPath, string LogPath)
        {
            try
            {
                string path = "";

                // Keeps the whole-database index to a single build, even when several rows have
                // IsWholeDb true.
                bool firstIndex = true;

                DateTime startTime = DateTime.Now;

                Database db = new Database("adksvodOnle");

                DataTable dt = db.Select(NBear.lanrifen.A_SuperUsers).Where(

                NBear.lanrifen.A_SuperUsers.UserType == 1).ToDataSet().Tables[0];


                foreach (DataRow dr in dt.Rows)
                {
                    // Convert.ToBoolean accepts only "True" or "False" in any case. Any other
                    // text, including the empty string from DBNull, throws, and the catch below
                    // then ends the whole run.
                    if (Convert.ToBoolean(dr["IsWholeDb"].ToString()))
                    {
                        if (firstIndex)
                        {
                            // Paths are built by plain concatenation, so savePath must end with a
                            // separator. For example, "D:\Idx\" gives "D:\Idx\WholeDbIndex\".
                            path = savePath + "WholeDbIndex\\";
                            Common.CreateIndex index = new Common.CreateIndex(path);
                            index.create();
                            GC.Collect();
                            firstIndex = false;
                        }

                    }
                    else
                    {

                        // With savePath "D:\Idx\" and SuperUserID 42, this gives "D:\Idx\42\".
                        path = savePath + dr["SuperUserID"].ToString() + "\\";
                        Common.CreateIndex index = new Common.CreateIndex(path);
                        index.create(dr["SuperUserID"].ToString());
                        GC.Collect();
                    }
                }
                //拷索引
                CopyFolderTo(savePath, TargetPath);
                
                DateTime endTime = DateTime.Now;
                StreamWriter logWriter = new StreamWriter(LogPath, true);
                
                logWriter.WriteLine("-----" + DateTime.Now.ToString() + "-----\n");
                // The "s" interval truncates TotalSeconds, so 95.7 seconds is logged as 95.
                logWriter.WriteLine("执行成功!（用时：" + DateDiff(startTime, endTime, "s").ToString() + "秒钟）\n");
                logWriter.Flush();
                logWriter.Close();

            }
            catch (Exception ex)
            {
                // Any failure in the steps above appends its message and stack trace to LogPath,
                // and no success line is written.
                StreamWriter logWriter = new StreamWriter(LogPath, true);
                logWriter.WriteLine("-----" + DateTime.Now.ToString() + "-----\n");
                logWriter.WriteLine(ex.Message+"\n");
                logWriter.WriteLine(ex.StackTrace + "\n");
                logWriter.Flush();
                logWriter.Close();
            }
        }

        ///  <summary>
        /// 复制目录及目录中的文件和子目录
        ///  </summary>
        ///  <param name="directorySource"> 源目录 </param>
        ///  <param name="directoryTarget"> 目标目录 </param>
        private void CopyFolderTo(string directorySource, string directoryTarget)
        {
            if (!Directory.Exists(directorySource))
            {
                return;
            }

            if (!Directory.Exists(directoryTarget))
            {
                Directory.CreateDirectory(directoryTarget);
            }

            DirectoryInfo targetDirectory = new DirectoryInfo(directoryTarget);
            
            // Clears the target's own files first, turning read-only ones into Archive so that
            // Delete can remove them. Target subdirectories that are absent from the source are
            // left as they are.
            foreach (FileInfo fi in targetDirectory.GetFiles())
            {
                if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    fi.Attributes = FileAttributes.Archive;
                }
                fi.Delete();
            }

            DirectoryInfo sourceDirectory = new DirectoryInfo(directorySource);

            foreach (FileInfo fi in sourceDirectory.GetFiles())
            {
                try
                {
                    fi.CopyTo(Path.Combine(directoryTarget, fi.Name), true);
                }
                catch (Exception ex) {
                    // A failed file copy is logged to the file named by the "LogName" connection
                    // string under the application base directory, and the copy goes on with the
                    // next file.
                    StreamWriter logWriter = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\" + ConfigurationManager.ConnectionStrings["LogName"].ConnectionString, true);
                    logWriter.WriteLine("-----" + ex.Message + "::::::::::::" + ex.Source + "-----\n");
                    logWriter.Flush();
                    logWriter.Close();
                }
            }

            // Each source subdirectory is handled by the same clear-then-copy steps, one level at
            // a time.
            foreach (DirectoryInfo subdir in sourceDirectory.GetDirectories())
            {
                CopyFolderTo(Path.Combine(directorySource, subdir.Name), Path.Combine(directoryTarget, subdir.Name));
            }
        }

        /// <summary>
        /// "y" and "M" divide days by 365 and 30, and Convert.ToInt32 rounds half to even, so 45
        /// days with "M" gives 2. "h", "m" and "ms" return only that component, so 2h5m with "m"
        /// gives 5. Unknown intervals return 0.
        /// </summary>
        private int DateDiff(DateTime Date1, DateTime Date2, string Interval)
        {
            double dbDays = 365.0;
            double dbMonth = 30.0;
            TimeSpan diff = Date2.Subtract(Date1);
            switch (Interval)
            {
                case "y":
                    return Convert.ToInt32(diff.Days / dbDays);
                case "M":
                    return Convert.ToInt32(diff.Days / dbMonth);
                case "d":
                    return diff.Days;
                case "h":
                    return diff.Hours;
                case "m":
                    return diff.Minutes;
                case "s":
                    return (int)diff.TotalSeconds;
                case "ms":
                    return diff.Milliseconds;
                default:
                    return 0;
            }
        }
    }

}

/*
 * Runs an external executable as a child process to turn an HTML string into a file at the given
 * path, and returns whether that worked. The HTML is not put on the command line: PipeServer
 * writes it to a named pipe whose name the process receives. The method then waits for the process
 * and closes the pipe through PipeServer under the same name.
 */
namespace ZenbeFen.PrintUtility.Transformation.Converter
{
    using System.Diagnostics;
    using System.Text;
    using CoDIA.Infrastructure.Logging;
    using CoDIA.Infrastructure.Remoting.Channels.InteropChannel;
    using System;
    using System.IO;

    public class HTMLConverter
    {
        private const string LoggerName = "ZenbeFen.PrintUtility.Transformation.Converter.HTMLConverter";

        private static string Converter_Develop = Environment.ExpandEnvironmentVariables("%ZENBEFEN_BASE%\\tools\\CWPDFGenerator\\bin\\Debug\\CWPDFGenerator.exe");
        private static string Converter_EndUser = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86), "ZenbeFen\\CWPDFGenerator\\CWPDFGenerator.exe");

        public static bool ConvertToPDF(string htmlInput,
                                        FileInfo outputFileInfo, 
                                        float top, float bottom, float left, float right,
                                        string sizeformat, 
                                        bool isLandscape, 
                                        int htmlWidth)
        {
            bool result = true;

            string exePath = null;
            // The installed location is checked first, so it wins when both files exist.
            if (File.Exists(Converter_EndUser))
            {
                exePath = Converter_EndUser;
            }
            else if (File.Exists(Converter_Develop))
            {
                exePath = Converter_Develop;
            }
            
            if (exePath != null)
            {
                // A new GUID gives each call its own pipe name, so concurrent conversions stay
                // apart and PipeServer.Close later matches only this call's writer.
                string namedPipe = "PDF" + Guid.NewGuid();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = exePath;
                // Shell execution must be off for standard output and error to be redirected.
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                StringBuilder arguments = new StringBuilder();
                arguments.Append("/pipe \"" + namedPipe + "\"");
                arguments.Append(" \"" + outputFileInfo.FullName + "\"");
                // For top 10, bottom 10, left 5 and right 5 this appends " /margins=10:10:5:5".
                arguments.Append(string.Format(" /margins={0}:{1}:{2}:{3}", top, bottom, left, right));
                // Quotes are removed so the value cannot end the quoted argument early; a null
                // format gives "/format=".
                arguments.Append(string.Format(" \"/format={0}\"", (sizeformat ?? string.Empty).Replace("\"", string.Empty)));
                if (isLandscape)
                {
                    arguments.Append(string.Format(" /landscape"));
                }
                arguments.Append(string.Format(" /htmlwidth={0}", htmlWidth));

                startInfo.Arguments = arguments.ToString();

                Process process = Process.Start(startInfo);

                // The write starts only after the process is running, on the pipe named in its
                // arguments.
                PipeServer.WriteToPipe(
                    namedPipe,
                    htmlInput);

                process.WaitForExit(30000); // miliseconds
                // result stays true only when the process ends within 30 seconds with exit code 0.
                if (true == process.HasExited)
                {
                    if (process.ExitCode != 0)
                    {
                        Log.Error(LoggerName, "PDFConverter failed.");
                        result = false;
                    }
                }
                else
                {
                    Log.Error(LoggerName, "PDFConverter still running after 30 seconds.");
                    process.Kill();
                    result = false;
                }

                // Output is read after the wait and logged only for a failed conversion.
                string exeStdOut = process.StandardOutput.ReadToEnd();
                string exeStdErr = process.StandardError.ReadToEnd();
                if (result == false)
                {
                    Log.Error(LoggerName, exeStdOut + exeStdErr);
                }
                process.Dispose();

                // Runs whether or not the conversion succeeded.
                PipeServer.Close(namedPipe);

            }
            else
            {
                Log.Error(LoggerName, string.Format("ConvertToPDF: Cannot find PDF converter. Searched  in {0} or {1}", Converter_EndUser, Converter_Develop));
                result = false;
            }

            return result;
        }
    }
}

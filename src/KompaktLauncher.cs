/*
 * Starts bin\Complete-Kompakt.exe below the launcher's own base directory, passes each argument
 * after re-quoting it with Quote, and copies the child's output and error lines to this process's
 * console streams. The child's exit code becomes this process's exit code; any exception shows a
 * message box and returns 1.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

/// <summary>
/// Kleiner Windows-Starter. Er startet das Hauptprogramm im Unterordner bin,
/// reicht Argumente und Ausgaben durch und gibt dessen Exit-Code zurück.
/// </summary>
internal static class KompaktLauncher
{
    /// <summary>
    /// Setzt einzelne Argumente sicher in Anführungszeichen. Wichtig für
    /// Windows-Dateinamen mit Leerzeichen und für UNC-Pfade.
    /// </summary>
    private static string Quote(string value)
    {
        StringBuilder r = new StringBuilder();
        r.Append('"');
        // Counts pending backslashes, because their meaning depends on the character that follows
        // them.
        int b = 0;
        foreach (char c in value)
        {
            if (c == '\\')
            {
                b++;
                continue;
            }

            if (c == '"')
            {
                // Before a quote, backslashes are doubled and one more escapes the quote, e.g.
                // a\"b becomes "a\\\"b".
                r.Append('\\', b * 2 + 1);
                r.Append('"');
            }
            else
            {
                // Backslashes not followed by a quote are literal and stay unchanged.
                r.Append('\\', b);
                r.Append(c);
            }

            b = 0;
        }

        // Trailing backslashes are doubled so the closing quote stays unescaped, e.g. C:\dir\
        // becomes "C:\dir\\"; an empty value becomes "" and is kept as one argument.
        r.Append('\\', b * 2);
        r.Append('"');
        return r.ToString();
    }

    [STAThread]
    private static int Main(string[] arguments)
    {
        try
        {
            string target = Path.Combine(
                AppDomain.CurrentDomain.BaseDirectory, "bin", "Complete-Kompakt.exe");

            if (!File.Exists(target))
            {
                throw new FileNotFoundException(
                    "Die Programmdateien im Unterordner bin fehlen. Bitte den vollständigen Programmordner verwenden.");
            }

            string[] quoted = new string[arguments.Length];
            for (int i = 0; i < arguments.Length; i++)
            {
                quoted[i] = Quote(arguments[i]);
            }

            ProcessStartInfo info = new ProcessStartInfo(target, string.Join(" ", quoted));
            info.WorkingDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin");
            // Shell execution must be off for the output redirection below.
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.StandardOutputEncoding = new UTF8Encoding(false);
            info.StandardErrorEncoding = new UTF8Encoding(false);

            using (Process process = Process.Start(info))
            {
                process.OutputDataReceived += delegate(object sender, DataReceivedEventArgs data)
                {
                    // A null line marks the end of the stream.
                    if (data.Data != null)
                    {
                        Console.Out.WriteLine(data.Data);
                    }
                };

                process.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs data)
                {
                    if (data.Data != null)
                    {
                        Console.Error.WriteLine(data.Data);
                    }
                };

                // Handlers are attached before reading begins, so no early line is missed.
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();

                // Waiting without a timeout also lets the asynchronous readers finish.
                process.WaitForExit();
                return process.ExitCode;
            }
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "Complete Kompakt", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return 1;
        }
    }
}

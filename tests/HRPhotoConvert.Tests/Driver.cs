using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// One window at a time: the forms share Mono's one connection to the display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HRPhotoConvert.Tests
{
    /// <summary>
    /// Drives Form1 as a user would: controls found by name, buttons clicked, and the modal forms
    /// they open (message boxes, the folder dialog) answered from a timer on the test's thread.
    /// </summary>
    static class Driver
    {
        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks the button, then pumps messages until a message box has been shown and closed or
        /// answer has taken another modal form; gives "caption: text" of the message box.
        /// </summary>
        public static string Click(Form form, string button, Action<Form> answer = null)
        {
            string seen = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (var open in Application.OpenForms.Cast<Form>().ToList())
                    {
                        var text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(open);
                        if (text != null)
                        {
                            seen = open.Text + ": " + text;
                            open.Close();
                        }
                        else if (open != form && answer != null)
                        {
                            answer(open);
                            seen = string.Empty;
                        }
                    }
                };
                timer.Start();
                Find<Button>(form, button).PerformClick();
                for (var end = DateTime.Now.AddMinutes(1); seen == null && DateTime.Now < end; Thread.Sleep(10))
                    Application.DoEvents();
            }
            return seen;
        }
    }

    /// <summary>The SQL Server stand-in of stubs/SqlServer on a free loopback port, with a fresh HR database.</summary>
    sealed class StandIn : IDisposable
    {
        private readonly Process process;
        private readonly string database = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");

        public string ConnectionString { get; }

        public StandIn()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs"))) root = Path.GetDirectoryName(root.TrimEnd('/', '\\'));
            var server = Directory.GetFiles(Path.Combine(root, "stubs", "SqlServer", "bin"), "SqlServer.dll", SearchOption.AllDirectories)
                .OrderBy(File.GetLastWriteTime).Last();
            var port = FreePort();
            process = Process.Start(new ProcessStartInfo("dotnet", $"\"{server}\" {port} \"{database}\" \"{Path.Combine(root, "src", "HR.sql")}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            process.StandardOutput.ReadLine();
            ConnectionString = $"Data Source=127.0.0.1,{port};Initial Catalog=HR;User ID=sa;Password=test";
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Runs the SQL with the values as @p0, @p1, ...; gives the rows, each column as text.</summary>
        public List<string[]> Sql(string sql, params object[] values)
        {
            var rows = new List<string[]>();
            using (var cn = new SqlConnection(ConnectionString))
            using (var cmd = new SqlCommand(sql, cn))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cn.Open();
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read())
                        rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? null : reader.GetString(i)).ToArray());
            }
            return rows;
        }

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            File.Delete(database);
        }
    }
}

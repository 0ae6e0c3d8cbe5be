// The host's part: creates the extension's classes as the version-control client does and
// calls them. Run it in a folder that holds tracextension.conf; see README.md.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Codice.Client.Common;
using Codice.Client.Extension;
using log4net.Config;

class Program
{
    /// <summary>
    /// Arguments are read by position without checks, so a missing one throws
    /// IndexOutOfRangeException, which Main reports as an error with exit code 1.
    /// </summary>
    const string Usage = @"usage: Example.exe COMMAND
  load REPNAME ID...
  open REPNAME ID
  prefix REPNAME
  taskconf TASK
  query XMLRPCURL USER PASSWORD QUERY
  configure";

    /// <summary>
    /// Windows Forms, used by the configure command, needs the main thread in a single-threaded
    /// apartment.
    /// </summary>
    [STAThread]
    static int Main(string[] args)
    {
        // Sends log4net output to the console, so what the extension logs shows up while a command
        // runs.
        BasicConfigurator.Configure();
        try
        {
            return Run(args);
        }
        catch (Exception ex)
        {
            // Only the message is printed; exit code 1 means a failure, and 2, from Run, a bad
            // command.
            Console.Error.WriteLine("error: " + ex.Message);
            return 1;
        }
    }

    static int Run(string[] args)
    {
        // With no arguments the switch gets null, which no case matches, so the usage text is
        // shown.
        switch (args.Length == 0 ? null : args[0])
        {
            case "load":
                // Ids start at args[2] and the result is read as parallel to them: for 'load main
                // 1 99', tasks[1] belongs to '99', and null there means not found.
                PlasticTask[] tasks = new TracExtension().LoadTask(args.Skip(2).ToArray(), args[1]);
                for (int i = 0; i < tasks.Length; i++)
                {
                    Ticket t = (Ticket)tasks[i];
                    if (t == null)
                        Console.WriteLine("{0}: not found", args[i + 2]);
                    else
                        Console.WriteLine("#{0} [{1}] component {2}, owner {3}: {4}\n    {5}",
                            t.Id, t.Status, t.Component, t.Owner, t.Title, t.Description);
                }
                return 0;
            case "open":
                // OpenTask takes the id first and the repository second, the reverse of the
                // command line's order.
                new TracExtension().OpenTask(args[2], args[1]);
                return 0;
            case "prefix":
                Console.WriteLine(new TracExtension().GetBranchPrefix(args[1]));
                return 0;
            case "taskconf":
                foreach (PlasticTaskConfiguration c in new TracExtension().GetTaskConfiguration(args[1]))
                    Console.WriteLine("repository '{0}': prefix '{1}', task {2}", c.ReposiotyName, c.PlasticPrefix, c.TaskId);
                return 0;
            case "query":
                ITicketHandler handler = TracExtension.GetConnectionWithBasicAuthentication(args[1], args[2], args[3]);
                Console.WriteLine(string.Join(" ", handler.Query(args[4])));
                return 0;
            case "configure":
                Configure();
                return 0;
            default:
                Console.Error.WriteLine(Usage);
                return 2;
        }
    }

    static void Configure()
    {
        string title = new TracExtension().GetName();
        TracGuiConfiguration gui = new TracGuiConfiguration();
        BaseConfigurationPanel panel = gui.GetConfigurationPanel();
        Form form = new Form { Text = title, ClientSize = new Size(440, 290) };
        Button save = new Button { Text = "Save", Dock = DockStyle.Bottom };
        // A successful save drops the ' *' from the title; a failed one, such as an empty field,
        // keeps it and shows the message.
        save.Click += delegate
        {
            try
            {
                gui.SaveConfiguration();
                form.Text = title;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        };
        panel.ConfigurationDirty += delegate { form.Text = title + " *"; };
        panel.Dock = DockStyle.Fill;
        form.Controls.Add(panel);
        // Docking is laid out in reverse z-order, so the Save button, added last, takes its bottom
        // strip first and the panel fills the rest.
        form.Controls.Add(save);
        Application.Run(form);
    }
}

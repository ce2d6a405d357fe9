using System;
using System.IO;
using System.Reflection;

namespace QuabeLor.ApplicationUpdate
{
    /// <summary>
    /// Updater.exe: started by UpdateClient.GetUpdates in the application's folder with the layout of
    /// ArgsPosition6 (ending in "New"), or of ArgsPosition7 (server and port). Fetches the files,
    /// backs up, replaces, rolls back on failure, and starts the application again.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            bool withPort = args.Length == 8 && args[7] != "New";
            UpdateType type = (UpdateType)int.Parse(args[withPort ? ArgsPosition7.UpdateType : ArgsPosition6.UpdateType]);
            string name = args[withPort ? ArgsPosition7.Application : ArgsPosition6.Application];
            string connectionString = args[withPort ? ArgsPosition7.ConnectionString : ArgsPosition6.ConnectionString];
            bool service = args[withPort ? ArgsPosition7.IsService : ArgsPosition6.IsService] == "1";

            UpdateApplication app = UpdateClient.GetLocalApplicationInfo(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), name);
            UpdateClient client = withPort
                ? new UpdateClient(args[ArgsPosition7.Server], int.Parse(args[ArgsPosition7.Port]), app, connectionString)
                : new UpdateClient(args[ArgsPosition6.Server], args.Length > ArgsPosition6.EUID ? args[ArgsPosition6.EUID] : "", app, connectionString);

            bool ok = type == UpdateType.AllFile ? client.GetAllFiles() : client.GetNewerFiles();
            ok = ok && client.Backup();
            if (ok && !client.MoveFromCache())
            {
                client.RollBack();
                ok = false;
            }
            client.UpdateEnd();
            UpdateClient.Report("Updater: " + (ok ? "Success" : client.UpdateClientState.ToString()));
            UpdateClient.StartApplication(app.Aplication.Name, service);
            return ok ? 0 : 1;
        }
    }
}

// An application that updates itself the way the school programs do. Settings: UPDATE_URL (the update
// folder's address, ending in /) and UPDATE_DB (the school database's connection string).
using System;
using System.IO;
using QuabeLor.ApplicationUpdate;

class Program
{
    static void Main()
    {
        UpdateApplication app = UpdateClient.GetLocalApplicationInfo();
        Console.WriteLine("{0} {1}.{2}.{3}.{4}", app.Name, app.Aplication.MajorVersion, app.Aplication.MinorVersion,
            app.Aplication.BuildVersion, app.Aplication.RevisionVersion);
        File.AppendAllText(Path.Combine(UpdateClient.GetAppFolder(), "runs.log"), app.Aplication.MajorVersion + Environment.NewLine);

        var client = new UpdateClient(Environment.GetEnvironmentVariable("UPDATE_URL"), "", app, Environment.GetEnvironmentVariable("UPDATE_DB"));
        client.OnCloseApp += () =>
        {
            Console.WriteLine("Updating: Updater.exe takes over");
            Environment.Exit(0);
        };
        client.GetUpdates(Mode.Quiet, false);
        Console.WriteLine("No update: " + client.UpdateClientState);
    }
}

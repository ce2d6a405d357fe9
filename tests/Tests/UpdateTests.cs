/*
 * Tests the application updater against a file server and a database that are set up outside the
 * test run. Each test gets its own folder under UPDATE_DIR as the server side and a matching temp
 * folder as the application side, and Dispose removes both. Publish writes a serialized
 * UpdateApplication and file contents to the server folder, and Client points an UpdateClient at
 * it. The checks cover finding updates by database and version, fetching into a cache, backup,
 * replace and rollback, the local description file, and a full run of the example application
 * through Updater.exe, including a forced update.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using QuabeLor.ApplicationUpdate;
using Xunit;

namespace Backend.Tests
{
    // The update server is the nginx folder UPDATE_DIR on 127.0.0.1:UPDATE_PORT; the database
    // UPDATE_TEST_DB holds version 3.12 (run-tests.sh makes both).
    public class UpdateTests : IDisposable
    {
        static readonly string UpdateDir = Environment.GetEnvironmentVariable("UPDATE_DIR") ?? "/srv/backend-updates";
        static readonly string Db = Environment.GetEnvironmentVariable("UPDATE_TEST_DB");
        /// <summary>
        /// The example application's build output, found relative to this assembly's folder, is
        /// copied in full into the app folder by the end-to-end test.
        /// </summary>
        static readonly string Example = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(UpdateTests).Assembly.Location), "../../../../../examples/ApplicationUpdate/bin/Debug/net48"));
        /// <summary>
        /// An eight-character random name gives each test instance its own server and app folders.
        /// </summary>
        readonly string _name = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
        readonly string _server, _app;

        public UpdateTests()
        {
            _server = Directory.CreateDirectory(Path.Combine(UpdateDir, _name)).FullName;
            _app = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), _name)).FullName;
        }

        public void Dispose()
        {
            Directory.Delete(_server, true);
            Directory.Delete(_app, true);
        }

        /// <summary>
        /// The URL ends in this test's own folder, so each client sees only what this test
        /// published.
        /// </summary>
        string Url => "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("UPDATE_PORT") ?? "8089") + "/" + _name + "/";

        static ApplicationFile File(string name, int major) =>
            new ApplicationFile { Name = name, MajorVersion = major };

        static UpdateApplication Describe(string app, int major, string db, params ApplicationFile[] files)
        {
            // The main executable is described as the name plus ".exe", at the given major
            // version, next to the database version and the companion files.
            var a = new UpdateApplication { Name = app, Aplication = File(app + ".exe", major), MaxDBVersion = db };
            a.Files.AddRange(files);
            return a;
        }

        void Publish(UpdateApplication app, params string[] files)
        {
            // The server description is named after the application, for example App.xml. Only the
            // files passed in get content, each reading "<name> from server", so server copies can
            // be told apart from local ones.
            using (var w = System.IO.File.CreateText(Path.Combine(_server, app.Name + ".xml")))
                new System.Xml.Serialization.XmlSerializer(typeof(UpdateApplication)).Serialize(w, app);
            foreach (var f in files)
                System.IO.File.WriteAllText(Path.Combine(_server, f), f + " from server");
        }

        UpdateClient Client(UpdateApplication local, string db = null)
        {
            // A null db falls back to UPDATE_TEST_DB. Cache and backup live inside the app folder,
            // so Dispose also removes them.
            var c = new UpdateClient(Url, "", local, db ?? Db);
            c.AppFolder = _app;
            c.CacheFolder = Path.Combine(_app, "UPDATE");
            c.BackupFolder = Path.Combine(_app, "BACKUP");
            return c;
        }

        [Fact]
        public void UpdatesAreFoundOnlyForTheRightDatabaseAndANewerServer()
        {
            Publish(Describe("App", 2, "3.13", File("lib.dll", 1)));     // the database is at 3.12
            var wrongDb = Client(Describe("App", 1, "3.12"));
            // The server's major version 2 is newer than the local 1, but its MaxDBVersion does
            // not match the database. The DB-checked call refuses and records BasDbVersion, while
            // the unchecked call still reports the update.
            Assert.False(wrongDb.AsUpdates());
            Assert.Equal(UpdateClientState.BasDbVersion, wrongDb.UpdateClientState);
            Assert.True(wrongDb.AsUpdatesWithoutDBCheck());

            Publish(Describe("App", 2, "3.12", File("lib.dll", 1)));

            Assert.True(Client(Describe("App", 1, "3.12")).AsUpdates());
            // Same major version and same companion versions as the server, so there is nothing to
            // update.
            var same = Client(Describe("App", 2, "3.12", File("lib.dll", 1)));
            Assert.False(same.AsUpdates());
            Assert.Equal(UpdateClientState.NoUpdatesFound, same.UpdateClientState);
            Assert.True(Client(Describe("App", 2, "3.12", File("lib.dll", 0))).AsUpdates());   // newer companion
            Assert.True(Client(Describe("App", 2, "3.12")).AsUpdatesWithoutDBCheck());          // one more companion
        }

        [Fact]
        public void ServerOutOfReachIsNoUpdate()
        {
            // Nothing is published under "Missing", so fetching the description fails. The state
            // becomes ContentToServerFail instead of an exception.
            var c = Client(Describe("Missing", 1, "3.12"));
            Assert.False(c.AsUpdatesWithoutDBCheck());
            Assert.Equal(UpdateClientState.ContentToServerFail, c.UpdateClientState);
        }

        [Fact]
        public void LocalDescriptionIsCreatedWhenMissingAndReadBack()
        {
            // With no Caixa.xml present, a description is built from the executable name with its
            // extension upper-cased and written to the folder. After MajorVersion in that XML is
            // edited to 4, the second call, given no extension, returns 4, which shows it reads
            // the existing file rather than recreating it.
            var created = UpdateClient.GetLocalApplicationInfo(_app, "Caixa.exe");
            Assert.Equal("Caixa", created.Name);
            Assert.Equal("Caixa.EXE", created.Aplication.Name);
            Assert.True(System.IO.File.Exists(Path.Combine(_app, "Caixa.xml")));

            System.IO.File.WriteAllText(Path.Combine(_app, "Caixa.xml"), System.IO.File.ReadAllText(Path.Combine(_app, "Caixa.xml")).Replace("<MajorVersion>0</MajorVersion>", "<MajorVersion>4</MajorVersion>"));
            Assert.Equal(4, UpdateClient.GetLocalApplicationInfo(_app, "Caixa").Aplication.MajorVersion);
        }

        [Fact]
        public void NewerFilesAreFetchedBackedUpReplacedAndRolledBack()
        {
            // Server: App 2, lib 2, old 1, Updater 9. Local: App 1, lib 1, old 2. Only App.exe and
            // lib.dll are newer and published with content, and only they reach the cache. old.dll
            // is older on the server, and Updater.exe is not fetched even though it is listed as
            // newer.
            Publish(Describe("App", 2, "3.12", File("lib.dll", 2), File("old.dll", 1), File("Updater.exe", 9)), "App.exe", "lib.dll");
            System.IO.File.WriteAllText(Path.Combine(_app, "App.exe"), "local exe");
            System.IO.File.WriteAllText(Path.Combine(_app, "lib.dll"), "local lib");
            var c = Client(Describe("App", 1, "3.12", File("lib.dll", 1), File("old.dll", 2)));

            Assert.True(c.GetNewerFiles());
            Assert.Equal(new[] { "App.exe", "lib.dll" }, Directory.GetFiles(c.CacheFolder).Select(Path.GetFileName).OrderBy(n => n));
            // Order matters here. Backup copies the current files before MoveFromCache overwrites
            // them, and RollBack restores from that backup, which brings App.exe back to "local
            // exe".
            Assert.True(c.Backup());
            Assert.Equal("local lib", System.IO.File.ReadAllText(Path.Combine(c.BackupFolder, "lib.dll")));
            Assert.True(c.MoveFromCache());
            Assert.Equal("lib.dll from server", System.IO.File.ReadAllText(Path.Combine(_app, "lib.dll")));
            Assert.True(c.RollBack());
            Assert.Equal("local exe", System.IO.File.ReadAllText(Path.Combine(_app, "App.exe")));
        }

        [Fact]
        public void AllFilesLeaveOutTheTerminalAndUpdaterFilesAndFailOnAMissingOne()
        {
            // Utils.dll and ApplicationUpdate.dll are listed but never published, yet GetAllFiles
            // succeeds and caches only App.exe and lib.dll. Once the published lib.dll is deleted,
            // a fresh client fails with FailToGetFile.
            Publish(Describe("App", 1, "3.12", File("Utils.dll", 1), File("ApplicationUpdate.dll", 1), File("lib.dll", 1)), "App.exe", "lib.dll");
            var c = Client(Describe("App", 1, "3.12"));
            Assert.True(c.GetAllFiles());
            Assert.Equal(new[] { "App.exe", "lib.dll" }, Directory.GetFiles(c.CacheFolder).Select(Path.GetFileName).OrderBy(n => n));

            System.IO.File.Delete(Path.Combine(_server, "lib.dll"));
            var missing = Client(Describe("App", 1, "3.12"));
            Assert.False(missing.GetAllFiles());
            Assert.Equal(UpdateClientState.FailToGetFile, missing.UpdateClientState);
        }

        string RunExample(string workingDirectory = null)
        {
            // Runs the example under mono with the server URL and the database passed through its
            // environment, and returns everything it wrote to standard output.
            var psi = new ProcessStartInfo("mono", Path.Combine(_app, "UpdateExample.exe")) { WorkingDirectory = workingDirectory ?? _app, UseShellExecute = false, RedirectStandardOutput = true };
            psi.EnvironmentVariables["UPDATE_URL"] = Url;
            psi.EnvironmentVariables["UPDATE_DB"] = Db;
            var p = Process.Start(psi);
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // Updater.exe runs on and starts the application again, which appends to runs.log
            for (int i = 0; i < 150 && output.Contains("Updater.exe takes over") && System.IO.File.ReadAllLines(Path.Combine(_app, "runs.log")).Length < 2; i++)
                System.Threading.Thread.Sleep(200);
            // The loop above waits at most 150 × 200 ms = 30 s for a second line in runs.log, and
            // only when the output shows the hand-over. This fixed 1.5 s pause follows whether or
            // not the loop ran.
            System.Threading.Thread.Sleep(1500);
            return output;
        }

        [Fact]
        public void TheApplicationIsUpdatedByUpdaterExeAndStartedAgain()
        {
            // The whole example build becomes the installed application. Only the executable,
            // Updater.exe and ApplicationUpdate.dll are copied to the server, and Publish below
            // adds data.txt.
            foreach (var f in Directory.GetFiles(Example))
                System.IO.File.Copy(f, Path.Combine(_app, Path.GetFileName(f)));
            foreach (var f in new[] { "UpdateExample.exe", "Updater.exe", "ApplicationUpdate.dll" })
                System.IO.File.Copy(Path.Combine(Example, f), Path.Combine(_server, f));
            System.IO.File.WriteAllText(Path.Combine(_app, "data.txt"), "local data");
            var updater = new[] { File("Updater.exe", 1), File("ApplicationUpdate.dll", 1) };
            // Locally the application, UpdateExample.xml and data.txt are at version 1 with
            // Updater.exe 1. On the server they are at 2 with Updater.exe 9, so the run has to
            // bring a newer updater and new data.
            var local = Describe("UpdateExample", 1, "3.12", updater.Concat(new[] { File("UpdateExample.xml", 1), File("data.txt", 1) }).ToArray());
            using (var w = System.IO.File.CreateText(Path.Combine(_app, "UpdateExample.xml")))
                new System.Xml.Serialization.XmlSerializer(typeof(UpdateApplication)).Serialize(w, local);
            var newerUpdater = new[] { File("Updater.exe", 9), File("ApplicationUpdate.dll", 1) };
            Publish(Describe("UpdateExample", 2, "3.12", newerUpdater.Concat(new[] { File("UpdateExample.xml", 2), File("data.txt", 2) }).ToArray()), "data.txt");

            Assert.Contains("Updater.exe takes over", RunExample());
            // runs.log gets two lines, "1" then "2", one for each start of the application around
            // the update.
            Assert.Equal(new[] { "1", "2" }, System.IO.File.ReadAllLines(Path.Combine(_app, "runs.log")));
            Assert.Equal("data.txt from server", System.IO.File.ReadAllText(Path.Combine(_app, "data.txt")));
            // the replaced files' ghosts are cleaned by the restarted application, which ghosts the updater it fetches again
            Assert.Equal(new[] { "Updater.upd" }, Directory.GetFiles(_app, "*.upd").Select(Path.GetFileName));
            Assert.Contains("Updater.exeActualizado.", System.IO.File.ReadAllText(Path.Combine(_app, "Update.log")));

            // A forced update: a new sequence in ForceUpdate fetches every file again, once, also when started from another folder
            System.IO.File.WriteAllText(Path.Combine(_server, "ForceUpdate"), "7");
            // The server's data.txt is rewritten so the forced fetch can be seen, and runs.log is
            // deleted so this run's lines are counted afresh.
            System.IO.File.WriteAllText(Path.Combine(_server, "data.txt"), "forced data");
            System.IO.File.Delete(Path.Combine(_app, "runs.log"));
            // Starting from the temp folder as working directory still has to update the files in
            // the app folder.
            Assert.Contains("Updater.exe takes over", RunExample(Path.GetTempPath()));
            Assert.Equal("forced data", System.IO.File.ReadAllText(Path.Combine(_app, "data.txt")));
            // Both lines are "2" because the application is already at version 2 when the forced
            // update runs.
            Assert.Equal(new[] { "2", "2" }, System.IO.File.ReadAllLines(Path.Combine(_app, "runs.log")));
        }

        [Fact]
        public void VersionRules()
        {
            // Parse needs exactly four numeric parts. Three parts, or a part that is not a number,
            // give null.
            Assert.Null(ApplicationFile.Parse("1.2.3"));
            Assert.Null(ApplicationFile.Parse("1.x.3.4"));
            var v = ApplicationFile.Parse("1.2.3.4");
            // Names that differ only in case still compare, but a different name makes IsOlderThan
            // throw. Equal versions are not older than each other.
            v.Name = "a.exe";
            var newer = ApplicationFile.Parse("1.2.4.0");
            newer.Name = "A.EXE";
            Assert.True(v.IsOlderThan(newer));
            Assert.False(newer.IsOlderThan(v));
            Assert.False(v.IsOlderThan(v));
            Assert.ThrowsAny<Exception>(() => v.IsOlderThan(File("b.exe", 1)));

            var app = new UpdateApplication { MaxDBVersion = "3.12.1", MinDBVersion = "1.2" };
            // "3.12.1" parses with 12 as BuildVersion. The two-part MinDBVersion "1.2" makes
            // GetMinDB throw, and an unset MaxDBVersion gives null.
            Assert.Equal(12, app.GetMaxDB().BuildVersion);
            Assert.ThrowsAny<Exception>(() => app.GetMinDB());
            Assert.Null(new UpdateApplication().GetMaxDB());
        }
    }
}

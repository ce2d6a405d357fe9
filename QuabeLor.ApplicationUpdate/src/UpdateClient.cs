/*
 * Drives a self-update cycle for a Windows desktop app or service against an HTTP server that
 * serves an XML catalog named after the application plus the files it lists. GetUpdates checks the
 * update marker, refreshes the updater files, decides between a forced full update and a
 * newer-files update, then launches Updater.exe with arguments and asks the host to close through
 * OnCloseApp. GetNewerFiles or GetAllFiles downloads files into the UPDATE cache and fills one
 * shared list. Backup, MoveFromCache and RollBack then work from that same list. Network catalog
 * reads are cached per instance, and all reporting goes to an Update.log beside this library.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Net;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.ServiceProcess;

namespace QuabeLor.ApplicationUpdate
{




    /// <summary>
    /// One instance handles one application. The catalog it fetches is kept for the life of the
    /// instance, so create a new instance to read a changed catalog.
    /// </summary>
    public class UpdateClient
    {

        /// <summary>
        /// The updater's own two files are downloaded straight into the application folder by
        /// GetUpdaterFile. The cache, backup and replace loops skip them through BelongsToUpdater.
        /// </summary>
        static readonly string UpdaterExe = "Updater.exe";
        static readonly string UpdaterDll = "ApplicationUpdate.dll";
        /// <summary>
        /// Only tested for empty to mean no server is set. Every request is built from _ServerUrl
        /// instead.
        /// </summary>
        string _Server;
        /// <summary>
        /// File names are appended to this base with no separator. When the first constructor is
        /// used, the value passed in must already end with "/".
        /// </summary>
        string _ServerUrl;
        /// <summary>
        /// Holds the first catalog that deserializes successfully. GetServerApplicationInfo returns
        /// it before it looks at anything else.
        /// </summary>
        UpdateApplication ServerAppInfo = null;
        UpdateApplication _Aplicacao;
        UpdateApplication _AplicacaoNoServidor;

        string _CacheFolder;
        string _BackupFolder;
        string _AppFolder;
        /// <summary>
        /// Filled by GetNewerFiles or GetAllFiles. Backup, MoveFromCache and RollBack then read it,
        /// so they act only on the files chosen by the last download pass.
        /// </summary>
        List<ApplicationFile> _FilesToUpdate;
        UpdateClientState _UpdateClientState = UpdateClientState.Success;


        string _CurrentFile;
        /// <summary>
        /// Static, so every instance shares one value and the most recently constructed client
        /// decides what GetAppConnectionString returns.
        /// </summary>
        public static string _connectionString;
        bool? _IsForceUpdateResume;
         string EstablishmentUpdateUID { get; set; }
        public UpdateClient(string Server, string establishmentUpdateUID, UpdateApplication App,string connnectionString)
        {
            if (App==null )
                Log("App is Null");

            _AppFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            _CacheFolder = Path.Combine(_AppFolder, "UPDATE");
            _BackupFolder = Path.Combine(_AppFolder, "BACKUP");
            EstablishmentUpdateUID = establishmentUpdateUID;
            // A null, empty or single-space id is replaced with a fixed value, because the id is
            // passed as a command-line argument to the updater and an empty one would shift the
            // arguments after it.
            if (string.IsNullOrEmpty(EstablishmentUpdateUID) || EstablishmentUpdateUID == " ")
                EstablishmentUpdateUID = "xxxxxxxxxx";
            _connectionString = connnectionString;

            _Server = Server;
            _Aplicacao = App;

            _ServerUrl = Server;
            Report("ServerUrl:" + _ServerUrl);
            _FilesToUpdate = new List<ApplicationFile>();

        }
        public UpdateClient(string Server, int port, UpdateApplication App, string connnectionString)
        {
            if (App == null)
                Log("App is Null");

            _AppFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            _CacheFolder = Path.Combine(_AppFolder, "UPDATE");
            _BackupFolder = Path.Combine(_AppFolder, "BACKUP");
            _connectionString = connnectionString;

            _Server = Server;
            _Aplicacao = App;

            _ServerUrl = "http://" + Server + ":" + port.ToString() + "/";
            Report("ServerUrl:" + _ServerUrl);
            _FilesToUpdate = new List<ApplicationFile>();

            // EstablishmentUpdateUID has not been assigned yet in this constructor, so the test is
            // always true here and the fixed value is always used.
            if (string.IsNullOrEmpty(EstablishmentUpdateUID) || EstablishmentUpdateUID == " ")
                EstablishmentUpdateUID = "xxxxxxxxxx";

        }

        public event ProgressDelegate OnReportProgress;
        public delegate void ProgressDelegate(string Message, int Percent);

        public delegate void ReportDelegate(string Message);
        public static event ReportDelegate EvReport;

        public delegate void FileDownLoadProgressDelegate(string FileName, int Percentagem);
        public event FileDownLoadProgressDelegate OnDownloadProgress;

        static bool IsInDBUpdate=false;
        #region Operacoes de Rede*-*/
        /// <summary>
        /// Compares the catalog's MaxDBVersion with the version read from the database as exact
        /// strings, so "7.2" and "7.02" count as different. It returns false when the catalog
        /// cannot be read, when the versions differ, or when the static update flag is set.
        /// </summary>
        public bool CheckDB()
        {


            UpdateApplication App = GetServerApplicationInfo();
            if (App == null) return false;

            // The database is queried with the shared static connection string, not with a
            // per-call value.
            string dbVersion = GetDBVersion(_Aplicacao.Aplication.Name, _connectionString);
            Report("Versão da Base de Dados :" + dbVersion + " aplicação: " + App.MaxDBVersion);
            if (App.MaxDBVersion != dbVersion)
            {
                _UpdateClientState = UpdateClientState.BasDbVersion;
                Report("Versão da Base de Dados Incorrecta:" + dbVersion);
                return false;

            }
            else if (IsInDBUpdate)
            {
                _UpdateClientState = UpdateClientState.IsInUpdate;
                Report("Base de Dados Em Actualização:");
                return false;
            }
            else
            {
                _UpdateClientState = UpdateClientState.Success;
                return true;
            }
        }
        public string DBversion { get; set; }

        /// <summary>
        /// Asks only whether the local manifest is older than the catalog. An exception from
        /// IsOlderThan is logged and treated as no update.
        /// </summary>
        public bool AsUpdatesWithoutDBCheck()
        {
            Report("À procura de Actualizações.");
            if(IsForceUpdateResume)
            {
                return false;
            }
            bool IsMoreRecent = false;
            UpdateApplication App = GetServerApplicationInfo();
            if (App == null)
            {
                _UpdateClientState = UpdateClientState.ContentToServerFail;
                Report("Impossivel Ler Catalogo");
               return false;
            }
            try
            {
                IsMoreRecent = _Aplicacao.IsOlderThan(App);

            }
            catch (Exception ex)
            {
                Report(ex.ToString());
            }


            if (!IsMoreRecent)
            {
                _UpdateClientState = UpdateClientState.NoUpdatesFound;
                Report("Sem Actualizações.");
            }
            return IsMoreRecent;
        }
        /// <summary>
        /// Clears an oversized log, then requires a matching database version before it compares
        /// application versions. On a database failure it overwrites whatever state CheckDB set
        /// with BasDbVersion.
        /// </summary>
        public bool AsUpdates(bool CheckForced )
        {
            if (IsForceUpdateResume)
                return false;
            ClearLog();
            bool Result = CheckDB();
            if (!Result)
            {
                _UpdateClientState = UpdateClientState.BasDbVersion;
                Report("Versão de BD Invalida");
                return false;
            }

            Result = AsUpdatesWithoutDBCheck();
            if (!Result)
            {
                _UpdateClientState = UpdateClientState.NoUpdatesFound;
                Report("Sem Actualizações");
            }
            else
            {
                Report("Actualizações Encontradas");
            }
            return Result;

        }

        public bool AsUpdates()
        {
            return AsUpdates(false);
        }

        /// <summary>
        /// Returns false in every case, so each guard below that tests it takes its normal path.
        /// </summary>
        private bool IsForceUpdateResume
        {
            get { return false; }
        }

        /// <summary>
        /// Decides whether to replace every file. It reads the local sequence number, downloads the
        /// server's copy over the same file, and compares the two numbers. Local 4 and server 5
        /// means forced. Equal numbers mean the update was already applied. A missing local file
        /// counts as 0. Step records how far it got, for the log message if something throws.
        /// </summary>
        private bool IsForcedUpdate()
        {
            int Step=0;
            try
            {
                Step = 1;
                if (IsForceUpdateResume)
                    return false;
                Step = 2;
                string Filename = Path.Combine(GetAppFolder(), "ForceUpdate");
                string SeqStr = "";
                Int32 SeqUpdt = 0;
                Int32 SeqServer = 0;
                Step = 3;
                // The local value must be read before the download, because GetFile deletes the
                // destination before it writes the server copy.
                if (File.Exists(Filename))
                {
                    SeqStr = File.ReadAllText(Filename);
                    Int32.TryParse(SeqStr, out SeqUpdt);
                }

                Step = 4;
                bool IsForced = GetFile("ForceUpdate", GetAppFolder());
                Step = 5;
                if (IsForced)
                {
                    SeqStr = File.ReadAllText(Filename);
                    Int32.TryParse(SeqStr, out SeqServer);
                    Step = 6;
                    if (SeqUpdt == SeqServer)
                        IsForced = false;
                }
                else
                {
                    // Used only when the global ForceUpdate file could not be downloaded. The
                    // application-specific file is then tried with the same read, download and
                    // compare sequence.
                    Filename = Path.Combine(GetAppFolder(), _Aplicacao.Name + "ForceUpdate");
                    Step = 7;
                    if (File.Exists(Filename))
                    {
                        SeqStr = File.ReadAllText(Filename);
                        Int32.TryParse(SeqStr, out SeqUpdt);
                    }
                    Step = 8;
                    IsForced = GetFile(_Aplicacao.Name + "ForceUpdate", GetAppFolder());
                    Step = 9;
                    if (IsForced)
                    {
                        SeqStr = File.ReadAllText(Filename);
                        Int32.TryParse(SeqStr, out SeqServer);
                        Step = 10;
                        if (SeqUpdt == SeqServer)
                            IsForced = false;
                    }
                }

                Step = 11;
                Log("Forced = " + IsForced.ToString());
                Log("Forced Update");
                Step = 12;
                return IsForced;
            }
            catch (Exception Ex)
            {
                Report(Step.ToString() + " | " + Ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Refreshes Updater.exe first, then ApplicationUpdate.dll. Because of &amp;&amp;, the DLL
        /// is not fetched if the EXE fails.
        /// </summary>
        public bool UpdaterUpdate()
        {
            if (IsForceUpdateResume)
                return true;

            bool Result = true;

            Result = GetUpdaterFile(UpdaterExe);
            Result = Result && GetUpdaterFile(UpdaterDll);
            Log("UpdaterUpdate End:" + Result.ToString());


            return Result;
        }
        /// <summary>
        /// Downloads an updater file into the application folder in two cases: the catalog lists it
        /// and the copy on disk is older, or the local manifest has no entry for it at all. Without
        /// a download it returns true.
        /// </summary>
        private bool GetUpdaterFile(string UpdaterFileName)
        {
            bool Result = true;

            UpdateApplication App = GetServerApplicationInfo();
            if (App == null)
                return false;

            ApplicationFile AF = App.GetApplicationFileByName(UpdaterFileName);
            ApplicationFile AFlocal = GetLocalFileApplicationFile(UpdaterFileName);

            if ((AF != null && AFlocal.IsOlderThan(AF)) || ( Aplicacao.GetApplicationFileByName(UpdaterFileName)==null) )
            {
                // Moves the current copy to a .upd name first, so the download writes a new file
                // under the free name. CleanGhosts deletes these .upd files on the next run.
                Ghost(UpdaterFileName);
                Result = GetFile(UpdaterFileName, GetAppFolder());
                if (Result==false)
                {
                    Report("Erro: Error ao transferir o ficheiro: " + UpdaterFileName);
                }
                else
                    Report(UpdaterFileName + "Actualizado.");
            }
            // Lets the WinForms message loop process pending events between the blocking network
            // calls.
            Application.DoEvents();
            return Result;


        }

        /// <summary>
        /// Renames a file in the application folder to the same name with a .upd extension,
        /// replacing any older .upd file. Because Path.Combine returns a rooted second argument
        /// unchanged, both bare names and full paths are accepted. Names in the fixed list are left
        /// alone, and failures are only logged.
        /// </summary>
        private void Ghost(string FileName)
        {
            try
            {
                if (FileName == "Gpp.dll" || FileName == "Plat.dll" ||
                    FileName == "SmartPay.dll" || FileName == "SmartPay32.dll" || FileName == "TPA.dll"
                    || FileName == "Utils.dll")
                    return;

                string Filename = Path.Combine(GetAppFolder(), FileName);
                FileInfo FI = new FileInfo(Filename);
                if (FI.Exists == false)
                {
                    Report(string.Format("O Ficheiro Não Existe:" + FileName));
                    return;
                }
                string NewGhost = Path.ChangeExtension(Filename, "upd");
                if (File.Exists(NewGhost))
                    File.Delete(NewGhost);
                FI.MoveTo(NewGhost);
                Application.DoEvents();
                Report("Ghosting:" + FileName);
            }
            catch (Exception Ex)
            {
                Report("Ghost Fail:" + Ex.ToString());
            }
        }
        /// <summary>
        /// Builds an ApplicationFile from the file on disk, so its version comparison reflects what
        /// is installed rather than what the manifest says.
        /// </summary>
        private ApplicationFile GetLocalFileApplicationFile(string Name)
        {
            return new ApplicationFile(Path.Combine(GetAppFolder(), Name));

        }
        /// <summary>
        /// Returns true only after the updater process has been started and the host has been asked
        /// to close. If either preliminary check fails, it only logs and continues, so a stale
        /// marker or a failed updater refresh does not stop the version check.
        /// </summary>
        public bool GetUpdates(Mode mode,bool service)
        {
            bool StartedUpdate = false;
            if (IsForceUpdateResume)
            {
                return false;
            }
            CleanGhosts();
            if (BadUpdate())
            {
                Report("O Update Anterior não foi Terminado");
                StartedUpdate = false;
            }

           if(!UpdaterUpdate())
            {
                Report("Erro: Error ao actualizar o ficheiro: Updater.exe");
                StartedUpdate = false;
            }
            
            Report("Procurar Actualizações");
            // The forced check runs first. When it is true, the || skips AsUpdates entirely,
            // including that method's database version check.
            bool ForceUpdateState = IsForcedUpdate();
            if (ForceUpdateState || AsUpdates(false))
            {

                Report("Inicio de Actualizações");
                try
                {
                    string ArgUpdateType = ((int)UpdateType.NewerFiles).ToString();
                    if (ForceUpdateState == true)
                        ArgUpdateType = ((int)UpdateType.AllFile).ToString();

                    string folder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
                    string Updater = Path.Combine(folder, UpdaterExe);
                    // Argument order as the updater receives it: update type, application name,
                    // server URL, mode number, quoted connection string, 1 or 0 for service,
                    // establishment id, then "New" after two spaces.
                    string Parameters = ArgUpdateType+" " +
                        _Aplicacao.Name + " " +
                        _ServerUrl + " " +
                         ((int)mode).ToString()
                         + " \"" + _connectionString + "\""
                        + " " + (service ? "1" : "0")
                        +" "+ EstablishmentUpdateUID
                        +"  New";
                    
                            // If the log cannot be written, the code treats the folder as not
                            // writable by the current user. It then starts the updater through the
                            // shell with the "runas" verb, which makes Windows ask for elevation.
                            bool logged = Log2("A iniciar " + Updater + " " + Parameters);
                      
                    ProcessStartInfo psi = new ProcessStartInfo(Updater, Parameters);
                   
                    if (logged == false)
                    {
                        psi.UseShellExecute = true;
                        psi.Verb = "runas";
                       
                    }

                    System.Diagnostics.Process.Start(psi);

                    Report("Close App");
                    // Raises OnCloseApp. If no handler is attached, the application keeps running
                    // while the updater starts.
                    CloseApp();
                    StartedUpdate = true;

                }
                catch (Exception ex)
                {
                    Report("Erro:" + ex.ToString());
                    // The error is logged and then re-thrown, so callers see the failure instead
                    // of a false return.
                    throw;
                }

            }
            return StartedUpdate;

        }

        /// <summary>
        /// Deletes every *.upd file left by Ghost in the entry assembly's folder. The first failure
        /// ends the loop and is only logged.
        /// </summary>
        public static void CleanGhosts()
        {
            try
            {
                string[] GhostFiles = System.IO.Directory.GetFiles(GetAppFolder(), "*.upd");
                foreach (string file in GhostFiles)
                {
                    File.Delete(file);
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {

                Report("Fail to Clean" + ex.ToString());
            }
        }

        /// <summary>
        /// True only when the UpdateStart marker exists and was created more than 10 minutes ago. A
        /// marker from 15 minutes ago counts as an unfinished update, while one from 5 minutes ago
        /// does not.
        /// </summary>
        private bool BadUpdate()
        {
            string Filename = Path.Combine(_AppFolder, "UpdateStart");
            FileInfo FI = new FileInfo(Filename);
            if (FI.Exists == false)
                return false;
            if (FI.CreationTime > DateTime.Now.AddMinutes(-10))
                return false;

            return true;
        }
        /// <summary>
        /// Creates the marker that BadUpdate checks. UpdateEnd removes it, and errors during
        /// removal are ignored.
        /// </summary>
        private void UpdateStart()
        {
            File.CreateText(Path.Combine(_AppFolder, "UpdateStart"));
        }
        public void UpdateEnd()
        {
            try
            {
                if (File.Exists(Path.Combine(_AppFolder, "UpdateStart")))
                    File.Delete(Path.Combine(_AppFolder, "UpdateStart"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Downloads into the cache folder, only after AsUpdates confirms a matching database and a
        /// newer catalog. The main executable is fetched only if it is older than the server's
        /// version. Every other non-updater file is fetched unless it is older than the local
        /// entry, so files with equal versions are fetched again.
        /// </summary>
        public bool GetNewerFiles()
        {
            bool Result = true;
            _FilesToUpdate.Clear();
            CreateCache();

            if (AsUpdates(true))
            {
                Report("A transferir Actualizações.");
                // Usually returns the catalog already cached by the AsUpdates call just above,
                // without a second request.
                _AplicacaoNoServidor = GetServerApplicationInfo();
                if (_AplicacaoNoServidor == null)
                    return false;


                if (_Aplicacao.Aplication.IsOlderThan(_AplicacaoNoServidor.Aplication))
                {
                    // Because of the short-circuit, once one download fails no later GetFile call
                    // is made, but each file is still added to the list and the method returns
                    // false.
                    Result = Result && GetFile(_AplicacaoNoServidor.Aplication);
                    _FilesToUpdate.Add(_AplicacaoNoServidor.Aplication);
                }
                for (int d = 0; d < _AplicacaoNoServidor.Files.Count; d++)
                {

                   
                    Application.DoEvents();
                    if (!BelongsToUpdater(_AplicacaoNoServidor.Files[d]))
                    {
                       

                        ApplicationFile local = _Aplicacao.GetApplicationFileByName(_AplicacaoNoServidor.Files[d].Name);
                        if (local == null || !_AplicacaoNoServidor.Files[d].IsOlderThan(local))
                        {

                            // Progress is computed before the download. For example, the file at
                            // index 3 of 12 reports 25, and the last file reports under 100.
                            ReportProgress("A copiar ficheiro:" + _AplicacaoNoServidor.Files[d].Name, (int)(100 * ((double)d / ((double)_AplicacaoNoServidor.Files.Count))));

                            Result = Result && GetFile(_AplicacaoNoServidor.Files[d]);
                            _FilesToUpdate.Add(_AplicacaoNoServidor.Files[d]);
                            Application.DoEvents();
                        }
                    }
                }
                Report("Fim de Transferencia.");
            }
            return Result;



        }

        /// <summary>
        /// Used for forced updates. It downloads the main executable and every catalog file except
        /// the updater's own files and the fixed terminal-library names, without comparing any
        /// versions.
        /// </summary>
        public bool GetAllFiles()
        {
            bool Result = true;
            Report("A Actualizar todos os Ficheiros.");
            _FilesToUpdate.Clear();
            CreateCache();

            _AplicacaoNoServidor = GetServerApplicationInfo();
            if (_AplicacaoNoServidor == null)
                return false;

            Result = Result && GetFile(_AplicacaoNoServidor.Aplication);
            _FilesToUpdate.Add(_AplicacaoNoServidor.Aplication);

            for (int d = 0; d < _AplicacaoNoServidor.Files.Count; d++)
            {

                Application.DoEvents();
                if (!BelongsToUpdater(_AplicacaoNoServidor.Files[d]))
                {

                    // Integer arithmetic: index 3 of 12 gives (100*3)/12 = 25.
                    ReportProgress("A copiar ficheiro:" + _AplicacaoNoServidor.Files[d].Name, (100 * d) / _AplicacaoNoServidor.Files.Count);
                    if (IsTpa(_AplicacaoNoServidor.Files[d])==false)
                    {
                        Result = Result && GetFile(_AplicacaoNoServidor.Files[d]);
                        _FilesToUpdate.Add(_AplicacaoNoServidor.Files[d]);
                    }
                }
            }
            Report("Fim de Transferencia.");
            return Result;
        }

        /// <summary>
        /// Matches exact, case-sensitive names. Ghost skips the same list.
        /// </summary>
        private bool IsTpa(ApplicationFile applicationFile)
        {
            string Name = applicationFile.Name;
            return (Name == "Gpp.dll" || Name == "Plat.dll" ||
                Name == "SmartPay.dll" || Name == "SmartPay32.dll" || Name == "TPA.dll"
                || Name == "Utils.dll");
        }
        /// <summary>
        /// Compares in upper case, so "updater.exe" and "Updater.EXE" both match. A null file never
        /// matches.
        /// </summary>
        private bool BelongsToUpdater(ApplicationFile applicationFile)
        {
            if (applicationFile == null)
                return false;

            string name = applicationFile.Name.ToUpper();

            return name == "UPDATER.EXE" || name == "APPLICATIONUPDATE.DLL";
        }

        /// <summary>
        /// Always downloads into the cache folder under the file's catalog name.
        /// </summary>
        public bool GetFile(ApplicationFile applicationFile)
        {
            return GetFile(applicationFile.Name, _CacheFolder);
        }



        /// <summary>
        /// Downloads a small text resource and parses it as an integer. A missing server, a non-OK
        /// response, an empty body, text that does not parse, or any exception all give 0.
        /// </summary>
        public int GetFileValue(string applicationFileName, string Folder)
        {
            _CurrentFile = applicationFileName;
            try
            {
                if (string.IsNullOrEmpty(_Server))
                    return 0;

                WebRequest wr = WebRequest.CreateDefault(new Uri(_ServerUrl + applicationFileName));
                Report(_ServerUrl + applicationFileName);

                wr.Method = "GET";
                using WebResponse resp = wr.GetResponse();
                if (resp == null)
                    return 0;
                HttpWebResponse hr = resp as HttpWebResponse;
                if (hr.StatusCode != HttpStatusCode.OK)
                    return 0;

                Stream sr = hr.GetResponseStream();

                if (hr.ContentLength <= 0)
                {
                    Log("Content 0");
                    return 0;
                }
                TextReader tr = new StreamReader(sr);
                string SeqStr = tr.ReadToEnd();
                Int32 Seq =0;
                Int32.TryParse(SeqStr, out Seq);
                return Seq;

            }
            catch (Exception ex)
            {
                _UpdateClientState = UpdateClientState.FailToGetFile;
                Report("Erro:" + ex.ToString());
                return 0;
            }
        }
        /// <summary>
        /// Streams the response into Folder, 100 bytes at a time, until ContentLength bytes have
        /// been written. A response with no length or a zero length is refused. On any exception it
        /// sets FailToGetFile and returns false, leaving whatever was already written in place.
        /// </summary>
        public bool GetFile(string applicationFileName, string Folder)
        {
            _CurrentFile = applicationFileName;
            try
            {
                Report("A transferir:" + applicationFileName + " para:" + Folder);
                if (string.IsNullOrEmpty(_Server))
                    return false;

                WebRequest wr = WebRequest.CreateDefault(new Uri(_ServerUrl + applicationFileName));
                // The timeout is 4000 ms for getting the response. A slow download can still run
                // longer than that.
                wr.Timeout = 4000;
                Report(_ServerUrl + applicationFileName);

                wr.Method = "GET";
                using WebResponse resp = wr.GetResponse();
                if (resp == null)
                    return false;
                HttpWebResponse hr = resp as HttpWebResponse;
                if (hr.StatusCode != HttpStatusCode.OK)
                    return false;

                Stream sr = hr.GetResponseStream();

                if (hr.ContentLength <= 0)
                {
                    Log("Content 0");
                    return false;
                }

                // Throws if the name resolves outside Folder. That exception is caught below like
                // any other transfer failure.
                string destination = CombineInFolder(Folder, applicationFileName);
                TryToDelete(destination);
                using (Stream sw = File.Create(destination))
                {
                    BinaryReader br = new BinaryReader(sr);
                    BinaryWriter bw = new BinaryWriter(sw);
                    int I = 0;
                    while (I < hr.ContentLength)
                    {
                        byte[] b = br.ReadBytes(100);
                        // The stream ended before the announced length arrived. Throwing here
                        // stops the loop from spinning on empty reads and marks the download as
                        // failed.
                        if (b.Length == 0)
                            throw new EndOfStreamException();
                        bw.Write(b);
                        bw.Flush();

                        I += b.Length;
                    }
                    br.Close();
                    bw.Close();
                }
                Report("Transferencia de: " + applicationFileName + "Concluida.");
                return true;

            }
            catch (Exception ex)
            {
                _UpdateClientState = UpdateClientState.FailToGetFile;
                Report("Erro:" + ex.ToString());
                return false;


            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and requires the result to start with the folder
        /// path plus one separator, compared without regard to case. With folder C:\App,
        /// "sub\a.dll" gives C:\App\sub\a.dll, while "..\a.dll" resolves to C:\a.dll and throws.
        /// The added separator stops C:\App2\a.dll from passing as inside C:\App. An empty folder
        /// means the current directory.
        /// </summary>
        private static string CombineInFolder(string Folder, string FileName)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(Folder) ? "." : Folder);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, FileName));
            string prefix = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Caminho fora da pasta: " + FileName);
            return fullPath;
        }

        /// <summary>
        /// Used before writing a download. A locked file is only logged, and the File.Create that
        /// follows then fails.
        /// </summary>
        void TryToDelete(string FileName)
        {
            try
            {
                if (File.Exists(FileName))
                    File.Delete(FileName);
            }
            catch (Exception exc)
            {
                Report(string.Format("Erro ao apagar o ficheiro: {0}\r\n{1}", FileName, exc.ToString()));
            }
        }
        /// <summary>
        /// Reads the catalog at &lt;server URL&gt;&lt;application name&gt;.xml with a 3-second
        /// timeout. A successful result is cached and returned on later calls with no network
        /// access. A failure sets ContentToServerFail and returns null without caching anything, so
        /// the next call tries again.
        /// </summary>
        public UpdateApplication GetServerApplicationInfo()
        {
            if (ServerAppInfo != null)
                return ServerAppInfo;

            try
            {
                if (_AplicacaoNoServidor != null)
                    return _AplicacaoNoServidor;

                // With no server set, this returns _AplicacaoNoServidor, which is still null at
                // this point because the check above did not return.
                if (string.IsNullOrEmpty(_Server))
                    return _AplicacaoNoServidor;

                WebRequest wr = WebRequest.CreateDefault(new Uri(_ServerUrl + _Aplicacao.Name + ".xml"));
                wr.Timeout = 3000;
                wr.Method = "GET";
                using WebResponse resp = wr.GetResponse();
                if (resp == null)
                    return null;
                HttpWebResponse hr = resp as HttpWebResponse;
                if (hr.StatusCode != HttpStatusCode.OK)
                    return null;

                Stream sr = hr.GetResponseStream();
                XmlSerializer xs = new XmlSerializer(typeof(UpdateApplication));

                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are refused and no resolver is set, so the catalog cannot pull in external
                // entities or files while it is parsed.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader xr = XmlReader.Create(sr, settings))
                {
                    ServerAppInfo = (UpdateApplication)xs.Deserialize(xr);
                }
            }
            catch (Exception exc)
            {
                _UpdateClientState = UpdateClientState.ContentToServerFail;
                Report(exc.ToString());
                return null;
            }
            return ServerAppInfo;
        }



        /// <summary>
        /// Reads the manifest named after the running executable from its folder.
        /// </summary>
        public static UpdateApplication GetLocalApplicationInfo()
        {
            return GetLocalApplicationInfo(GetAppFolder(), GetAppFileName());
        }
        /// <summary>
        /// Throws NullReferenceException if the manifest cannot be read or created, because AppInfo
        /// is then null.
        /// </summary>
        public static string GetLocalDbVersion()
        {
            UpdateApplication AppInfo = GetLocalApplicationInfo(GetAppFolder(), GetAppFileName());
            return AppInfo.MaxDBVersion;
        }
        /// <summary>
        /// True when the installed manifest's MaxDBVersion exactly equals the version string read
        /// from the database.
        /// </summary>
        public bool GetCanRanWithThisDB()
        {
            UpdateApplication AppInfo = GetLocalApplicationInfo(GetAppFolder(), GetAppFileName());
            return AppInfo.MaxDBVersion == GetDBVersion(_Aplicacao.Aplication.Name, _connectionString);
        }

        /// <summary>
        /// Builds &lt;directory&gt;\&lt;name&gt;.xml after removing an .exe or .xml extension and
        /// any directory part. For "C:\x\Shop.exe" that gives &lt;directory&gt;\Shop.xml. If the
        /// file is missing, it first writes a default manifest with main file "Shop.EXE" and
        /// MaxDBVersion from the product version, then reads it back. Errors are logged and the
        /// method returns null, or the default object if only the read failed.
        /// </summary>
        public static UpdateApplication GetLocalApplicationInfo(string directoryName, string appName)
        {
            string filename;
            UpdateApplication appInfo = null;
            FileInfo FiApp = new FileInfo(appName);
            Report(directoryName + ";" + appName);
            if (FiApp.Extension.ToUpper() == ".EXE" || FiApp.Extension.ToUpper() == ".XML")
            {
                appName = Path.GetFileNameWithoutExtension(appName);
            }
            appName = Path.GetFileName(appName);
            filename = Path.Combine(directoryName, appName) + ".xml";

            try
            {
                if (!File.Exists(filename))
                {
                    XmlSerializer sxml = new XmlSerializer(typeof(UpdateApplication));
                    StreamWriter swxml = File.CreateText(filename);
                    appInfo = new UpdateApplication();
                    appInfo.Name = appName;
                    appInfo.DirectoryOnServer = "";
                    appInfo.Aplication = new ApplicationFile();
                    appInfo.Aplication.Name = appName + ".EXE";
                    appInfo.MaxDBVersion = GetAppDBVersion();
                    sxml.Serialize(swxml, appInfo);
                    swxml.Close();
                }
                using (FileStream fs = File.OpenRead(filename))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(UpdateApplication));
                    appInfo = (UpdateApplication)xs.Deserialize(fs);
                }
            }

            catch (Exception ex)
            {
                Report("Erro:" + ex.ToString());
            }
            return appInfo;
        }

        private static string GetAppDBVersion()
        {
            string productVersion = Application.ProductVersion;
            string[] parts = productVersion.Split(new char[] { '.' });
            return parts[1] + "." + parts[2];

        }
        #endregion

        /// <summary>
        /// Report only writes to the log file. It raises neither EvReport nor any progress event.
        /// </summary>
        public static void Report(string Message)
        {
            Log(Message);
        }
        private static void ReportDelete()
        {
            LogDelete();
        }

        /// <summary>
        /// Only raised when a handler is attached. Download and copy loops call it per file.
        /// </summary>
        private void ReportProgress(string Message, int percent)
        {
            if (OnReportProgress != null)
                OnReportProgress(Message, percent);

        }

        #region validations

        /// <summary>
        /// Deletes the log once it grows past 1,000,000 bytes, and ignores any errors.
        /// </summary>
        public static void ClearLog()
        {
            try
            {
                FileInfo FI = new FileInfo(LogFileName);
                if (FI.Exists && FI.Length > 1000000)
                    File.Delete(LogFileName);

            }
            catch
            {

            }
        }
        /// <summary>
        /// Based on the executing assembly, meaning this library, not the entry executable that
        /// GetAppFolder uses. The two folders can differ.
        /// </summary>
        public static String LogDirectoryName
        {
            get
            {
                return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
        }
        public static String LogFileName
        {
            get
            {
                string LogFilename;
                LogFilename = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                LogFilename = Path.Combine(LogFilename, "Update.log");
                return LogFilename;
            }
        }
        /// <summary>
        /// Looks for an explicit rule for the current user or for the local name of the Everyone
        /// SID that includes WriteData and is not Deny, and returns true on the first match. Rules
        /// granted through other groups are not considered. The resolved name is shown in a message
        /// box before the check, and any exception shows "Sem acesso" and returns false.
        /// </summary>
        static bool hasWriteAccessToFolder()
        {
            string folderPath;

            try
            {
                folderPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // Get the current user.
                string user = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                System.Security.Principal.SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
                string EVERYONE = ((System.Security.Principal.NTAccount)sid.Translate(typeof(System.Security.Principal.NTAccount))).Value;
                System.Windows.Forms.MessageBox.Show(EVERYONE);
                System.IO.DirectoryInfo folderInfo = new System.IO.DirectoryInfo(folderPath);
                System.Security.AccessControl.DirectorySecurity folderAccess = folderInfo.GetAccessControl(System.Security.AccessControl.AccessControlSections.Access);
                System.Security.AccessControl.AuthorizationRuleCollection FolderACL = folderAccess.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));
                foreach (System.Security.AccessControl.AuthorizationRule authRule in FolderACL)
                {
                    if (authRule.IdentityReference.Value.Equals(user, StringComparison.CurrentCultureIgnoreCase) || authRule.IdentityReference.Value.Equals(EVERYONE, StringComparison.CurrentCultureIgnoreCase))
                    {
                        System.Security.AccessControl.FileSystemAccessRule fileRule = (System.Security.AccessControl.FileSystemAccessRule)authRule;
                        if (((fileRule.FileSystemRights & System.Security.AccessControl.FileSystemRights.WriteData) > 0) && (fileRule.AccessControlType != System.Security.AccessControl.AccessControlType.Deny))
                        {
                            return true;

                        }
                    }
                }
            }

            catch
            {
                System.Windows.Forms.MessageBox.Show("Sem acesso");
                return false;
            }
            return false;
        }
        /// <summary>
        /// Appends one timestamped line to Update.log beside this library and swallows every error,
        /// so logging never interrupts an update.
        /// </summary>
        public static void Log(String Message)
        {

            try
            {

                string Filename;
                Filename = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                Filename = Path.Combine(Filename, "Update.log");

                if (!File.Exists(Filename))
                {
                    Stream MyStream = File.Create(Filename);
                    MyStream.Close();
                }

                using (StreamWriter w = new StreamWriter(Filename, true))
                {
                    w.WriteLine(DateTime.Now.ToString() + " - " + Message);
                }


            }
            catch (Exception)
            {
            }



        }
        /// <summary>
        /// Same as Log, but it returns whether the write succeeded. GetUpdates uses that result to
        /// choose an elevated start.
        /// </summary>
        public static bool Log2(String Message)
        {

            try
            {

                string Filename;
                Filename = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                Filename = Path.Combine(Filename, "Update.log");

                if (!File.Exists(Filename))
                {
                    Stream MyStream = File.Create(Filename);
                    MyStream.Close();
                }

                using (StreamWriter w = new StreamWriter(Filename, true))
                {
                    w.WriteLine(DateTime.Now.ToString() + " - " + Message);
                }
                return true;

            }
            catch (Exception)
            {
                return false;
            }



        }
        public static void LogDelete()
        {

            try
            {

                string Filename;
                Filename = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                Filename = Path.Combine(Filename, "Update.log");
                if (File.Exists(Filename))
                {

                    File.Delete(Filename);
                }


                return;


            }
            catch (Exception)
            {


            }
        }


        /// <summary>
        /// Runs the stored procedure corVersao_LoadLast and joins the fourth and third columns of
        /// its first row as text: "5" and "12" give "5.12". With no rows or on any error, the
        /// result stays empty and the failure is only logged.
        /// </summary>
        public static string GetDBVersion(string app,string ConnString)
        {
            string Result = "";
            DatabaseHelper DB = null;
            try
            {
                DB = new DatabaseHelper(ConnString);

                DbDataReader reader = DB.ExecuteReader("corVersao_LoadLast");
                if(reader.Read() )
                {
                    Result = reader.GetString(3) + "." + reader.GetString(2);
                }

            }
            catch (Exception ex)
            {
                Log("GetDBVersion Fail:" + ex.ToString());
            }
            finally
            {
                if(  DB != null)
                    DB.Dispose();
            }
            Log("GetDBVersion " + Result);
            return Result;

        }
        /// <summary>
        /// Returns the entry assembly's file path, not a connection string.
        /// </summary>
        public static string GetAppConnectionString1()
        {
            return System.Reflection.Assembly.GetEntryAssembly().Location;
        }
        /// <summary>
        /// Ignores Name and returns the static value set by the most recent constructor.
        /// </summary>
        public static string GetAppConnectionString(string Name)
        {
            return _connectionString; 
        }
        #endregion
        #region  Files Management

        /// <summary>
        /// Copies each listed non-updater file from the cache over the application folder, after
        /// moving any existing copy aside with Ghost. The first failure stops the loop with
        /// LocalTransferFail, and files already copied stay replaced.
        /// </summary>
        public bool MoveFromCache()
        {
            try
            {
                Report("A substituir ficheiros.");
                for (int I = 0; I < _FilesToUpdate.Count; I++)
                {
                    ReportProgress("A substituir ficheiro: " + _FilesToUpdate[I].Name, (100 * I) / _FilesToUpdate.Count);
                    if (!BelongsToUpdater(_FilesToUpdate[I]))
                    {
                        string destFileName = CombineInFolder(_AppFolder, _FilesToUpdate[I].Name);
                        string cacheFileName = CombineInFolder(_CacheFolder, _FilesToUpdate[I].Name);
                        if(File.Exists(destFileName))
                            Ghost(destFileName);
                        File.Copy(cacheFileName, destFileName, true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _UpdateClientState = UpdateClientState.LocalTransferFail;
                Report("Erro:" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Deletes and recreates the backup folder, then copies the current version of each listed
        /// file into it. It must run after the download pass and before MoveFromCache, or the
        /// backup would hold the new files or none at all. Files not yet installed are logged and
        /// skipped.
        /// </summary>
        public bool Backup()
        {
            string sourceFileName = "";
            string destFileName = "";
            try
            {
                Report("A Efectuar Backup.");
                if (Directory.Exists(_BackupFolder))
                    Directory.Delete(_BackupFolder, true);

                Directory.CreateDirectory(_BackupFolder);


                for (int I = 0; I < _FilesToUpdate.Count; I++)
                {
                    if (!BelongsToUpdater(_FilesToUpdate[I]))
                    {
                        sourceFileName = CombineInFolder(_AppFolder, _FilesToUpdate[I].Name);
                        destFileName = CombineInFolder(_BackupFolder, _FilesToUpdate[I].Name);
                        ReportProgress("A efectuar backup de: " + _FilesToUpdate[I].Name, (100 * I) / _FilesToUpdate.Count);
                        if (File.Exists(sourceFileName))
                            File.Copy(sourceFileName, destFileName, true);
                        else
                            Report("Não existe:" + sourceFileName);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _UpdateClientState = UpdateClientState.BackupFail;
                Report("Erro:" + ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Copies the backed-up files over the application folder. A file with no backup, such as
        /// one that was new in this update, is logged and its new copy stays in place.
        /// </summary>
        public bool RollBack()
        {
            string sourceFileName = "";
            string destFileName = "";

            try
            {
                Report("Rool Back");
                for (int I = 0; I < _FilesToUpdate.Count; I++)
                {
                    if (!BelongsToUpdater(_FilesToUpdate[I]))
                    {

                        destFileName = CombineInFolder(_AppFolder, _FilesToUpdate[I].Name);
                        sourceFileName = CombineInFolder(_BackupFolder, _FilesToUpdate[I].Name);
                        if (File.Exists(sourceFileName))
                            File.Copy(sourceFileName, destFileName, true);
                        else
                            Report("Não existe:" + sourceFileName);

                    }
                }
                return true;
            }
            catch (Exception ex)
            {

                _UpdateClientState = UpdateClientState.RestoreFail;
                Report("Erro:" + ex.ToString());
                return false;
            }
        }



        #endregion


        /// <summary>
        /// The host decides how to close. Nothing here ends the process.
        /// </summary>
        private void CloseApp()
        {
            if (OnCloseApp != null)
            {
                OnCloseApp();
            }
        }


        /// <summary>
        /// A service is started through the Service Control Manager, and a desktop app as a process
        /// from this executable's folder. Both receive the single argument "False", which is
        /// bool.ToString() for false.
        /// </summary>
        public static void StartApplication(string name,bool service)
        {
            if (service)
                StartAppService(name);
            else
              StartAppForms(name);
        }
        private static void StartAppForms(string name)
        {
            name = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), name);
            Report("A inicar a aplicação. " + name);
            
            Process.Start(name, false.ToString()); 
        }
        /// <summary>
        /// ServiceController.Start throws if the service does not exist or is already running.
        /// Nothing here catches that.
        /// </summary>
        private static void StartAppService(string name)
        {
            Report("A inicar o serviço." + name);
            
            ServiceController service = new ServiceController(name);
            service.Start(new string[] { false.ToString() });
        }


        /// <summary>
        /// Updated as a side effect by most operations. Read it after a false return to learn which
        /// stage failed.
        /// </summary>
        public UpdateClientState UpdateClientState
        {
            get { return _UpdateClientState; }
        }

        public UpdateApplication Aplicacao
        {
            get { return _Aplicacao; }
            set { _Aplicacao = value; }
        }

        public string CacheFolder
        {
            get { return _CacheFolder; }
            set { _CacheFolder = value; }
        }

        public string BackupFolder
        {
            get { return _BackupFolder; }
            set { _BackupFolder = value; }
        }

        public string AppFolder
        {
            get { return _AppFolder; }
            set { _AppFolder = value; }
        }







        /// <summary>
        /// Creates the cache folder when it is missing. The check is skipped only when the folder
        /// is set to an empty string.
        /// </summary>
        private void CreateCache()
        {
            if (_CacheFolder != "" && Directory.Exists(_CacheFolder) == false)
                Directory.CreateDirectory(_CacheFolder);

        }



        /// <summary>
        /// Uses the entry assembly, so the result is the host executable's folder, not this
        /// library's.
        /// </summary>
        public static string GetAppFolder()
        {
  
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }
        public static string GetAppName()
        {
            return Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
        }
        public static string GetAppFileName()
        {
            return Path.GetFileName(Assembly.GetEntryAssembly().Location);
        }
        public event CloseAppDelegate OnCloseApp;

        public delegate void CloseAppDelegate();

        /// <summary>
        /// Forwards the download's UserState text and percentage to OnDownloadProgress when a
        /// handler is attached. UserState must be non-null, or ToString throws.
        /// </summary>
        void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (OnDownloadProgress != null)
                OnDownloadProgress(e.UserState.ToString(), e.ProgressPercentage);
        }

        /// <summary>
        /// Returns true in every case without consulting the database.
        /// </summary>
        public bool GetCanRanWithThisDBLocal()
        {
            return true;
        }


    }
}

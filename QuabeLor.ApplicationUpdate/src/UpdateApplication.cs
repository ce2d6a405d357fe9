/*
 * Holds an application package: a main file, its dependent files, optional minimum and maximum
 * database versions, and a directory name on the server. IsOlderThan compares two packages by
 * their main file, then by the number of dependent files, then file by file through a
 * case-insensitive name lookup. GetMaxDB and GetMinDB turn three-part version strings into four
 * parts before passing them to ApplicationFile.Parse.
 */
#region Using

using System;
using System.Collections.Generic;
using System.IO;

#endregion

namespace QuabeLor.ApplicationUpdate
{
  public class UpdateApplication
  {

    #region Atributs

    string _Name;
    ApplicationFile _Aplication;
    string _MaxDBVersion;
    string _MinDBVersion;
    List<ApplicationFile> _Files;
    string _DirectoryOnServer;

    #endregion

    #region Constructor

    /// <summary>
    /// Name, DirectoryOnServer and both database versions stay null until they are set.
    /// </summary>
    public UpdateApplication()
    {
      this._Aplication = new ApplicationFile();
      this._Files = new List<ApplicationFile>();
    }

    /// <summary>
    /// Name is the file name with its last four characters removed, so "Setup.exe" gives "Setup"; a
    /// name shorter than four characters makes Remove throw.
    /// </summary>
    public UpdateApplication(string Path)
    {
      this._Aplication = new ApplicationFile(Path);

      FileInfo fileInfo = new FileInfo(Path);
      this._Name = fileInfo.Name.Remove(fileInfo.Name.Length - 4);
      this._DirectoryOnServer = this._Name;

      this._Files = new List<ApplicationFile>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns null when no maximum is set; a version string that is not three or four
    /// dot-separated parts makes FixVersion throw.
    /// </summary>
    public ApplicationFile GetMaxDB()
    {
      if (this._MaxDBVersion == null)
        return null;
      string VersionFixed = FixVersion(this._MaxDBVersion);
      return ApplicationFile.Parse(VersionFixed);
    }

    public ApplicationFile GetMinDB()
    {
      if (this._MinDBVersion == null)
        return null;
      string VersionFixed = FixVersion(this._MinDBVersion);
      return ApplicationFile.Parse(VersionFixed);
    }

    #endregion

    #region Propertys

    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    public ApplicationFile Aplication
    {
      get { return _Aplication; }
      set { _Aplication = value; }
    }

    public string MaxDBVersion
    {
      get { return _MaxDBVersion; }
      set { _MaxDBVersion = value; }
    }

    public string MinDBVersion
    {
      get { return _MinDBVersion; }
      set { _MinDBVersion = value; }
    }

    public List<ApplicationFile> Files
    {
      get { return _Files; }
      set { _Files = value; }
    }

    public string DirectoryOnServer
    {
      get { return _DirectoryOnServer; }
      set { _DirectoryOnServer = value; }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Dependent files that have no same-named counterpart in app are skipped, so only a newer main
    /// file, more files in app, or a newer shared file counts as older.
    /// </summary>
    public bool IsOlderThan(UpdateApplication app)
    {
      //Sobre o Ficheiro Principal
      if (this._Aplication.IsOlderThan(app.Aplication))
        return true;

      //Sobre os Ficheiros Dependentes
      if (app.Files.Count > this._Files.Count)
        return true;

      for (int i = 0; i < this._Files.Count; i++)
      {
        ApplicationFile other = app.GetApplicationFileByName(this._Files[i].Name);
        if (other != null && this._Files[i].IsOlderThan(other))
          return true;
      }

      return false;
    }

    /// <summary>
    /// The main file is checked first, so it is returned ahead of any dependent file with the same
    /// name; null means no match.
    /// </summary>
    public ApplicationFile GetApplicationFileByName(string Name)
    {
      if (this.Aplication.Name.ToUpper() == Name.ToUpper())
        return this.Aplication;

      for (int i = 0; i < this._Files.Count; i++)
        if (this._Files[i].Name.ToUpper() == Name.ToUpper())
          return this._Files[i];

      return null;
    }

    private string FixVersion(string Version)
    {
      string[] parts = Version.Split(new char[] { '.' });
      if (parts.Length == 4)
        return Version;
      else if (parts.Length == 3)
        return "0." + Version;

      throw new Exception("String de Versão Invalida:" + Version);
    }

    #endregion

  }
}

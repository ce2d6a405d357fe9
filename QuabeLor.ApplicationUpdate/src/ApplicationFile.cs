/*
 * Represents one file's name and its four-part version, which comes either from a file on disk
 * (its product version parts and bare file name) or from a dotted version string. Parse returns
 * null unless the string splits on dots into exactly four integers. IsOlderThan requires matching
 * names, ignoring case, and lets the first differing part decide, checked in the order Major,
 * Minor, Build, Revision. IsTheSameVersion only tests that all four parts are equal.
 */
#region Using

using System;
using System.Diagnostics;
using System.IO;

#endregion

namespace QuabeLor.ApplicationUpdate
{
  /// <summary>
  /// Holds a file name and a four-part product version read from or parsed into
  /// Major.Minor.Build.Revision.
  /// </summary>
  public class ApplicationFile
  {

    #region Atributs

    int _MajorVersion;
    int _MinorVersion;
    int _BuildVersion;
    int _RevisionVersion;
    /// <summary>
    /// Starts empty rather than null, so the ToUpper calls in IsOlderThan work on an instance from
    /// the parameterless constructor, unless Name is later set to null.
    /// </summary>
    string _Name = "";

    #endregion

    #region Constructor

    public ApplicationFile() { }

    public ApplicationFile(string Path)
    {
      // Uses the product version parts, not the file version, so companion files are compared by
      // the version they ship under.
      FileVersionInfo Info = FileVersionInfo.GetVersionInfo(Path);
      this._MajorVersion = Info.ProductMajorPart;
      this._MinorVersion = Info.ProductMinorPart;
      this._BuildVersion = Info.ProductBuildPart;
      this._RevisionVersion = Info.ProductPrivatePart;

      FileInfo fileInfo = new FileInfo(Path);
      // FileInfo.Name keeps only the last path segment with its extension, so "C:\bin\App.exe"
      // gives "App.exe", which is what name comparisons match.
      this._Name = fileInfo.Name;
    }

    #endregion

    #region Method Staic

    public static ApplicationFile Parse(string Version)
    {
      ApplicationFile Result = new ApplicationFile();
      string[] parts = Version.Split(new char[] { '.' });
      if (parts.Length != 4)
        return null;

      int intResult;
      // Parts are parsed left to right and the first failure returns null, so a half-filled Result
      // is never returned; "1.2.x.4" fails on the third part.
      if (int.TryParse(parts[0], out intResult))
      {
        Result.MajorVersion = intResult;
        if (int.TryParse(parts[1], out intResult))
        {
          Result.MinorVersion = intResult;
          if (int.TryParse(parts[2], out intResult))
          {
            Result.BuildVersion = intResult;
            if (int.TryParse(parts[3], out intResult))
            {
              Result.RevisionVersion = intResult;
              return Result;
            }
            else
              return null;
          }
          else
            return null;
        }
        else
          return null;
      }
      else
        return null;
    }

    #endregion

    #region Propertys

    public string Name
    {
      get { return _Name; }
      set { _Name = value; }
    }

    public int MajorVersion
    {
      get { return _MajorVersion; }
      set { _MajorVersion = value; }
    }

    public int MinorVersion
    {
      get { return _MinorVersion; }
      set { _MinorVersion = value; }
    }

    public int BuildVersion
    {
      get { return _BuildVersion; }
      set { _BuildVersion = value; }
    }

    public int RevisionVersion
    {
      get { return _RevisionVersion; }
      set { _RevisionVersion = value; }
    }

    #endregion

    #region Methods

    public bool IsOlderThan(ApplicationFile file)
    {
      if (Name.ToUpper() != file.Name.ToUpper())
      {
        throw new Exception(string.Format("O nome dos ficheiros a comparar tem de ser igual:{0}!={1}", Name.ToUpper(), file.Name.ToUpper()));
      }

      //this Version
      if (this._MajorVersion < file.MajorVersion)
        return true;
      else if (this._MajorVersion > file.MajorVersion)
        return false;
      else if (this._MinorVersion < file.MinorVersion)
        return true;
      else if (this._MinorVersion > file.MinorVersion)
        return false;
      else if (this._BuildVersion < file.BuildVersion)
        return true;
      else if (this._BuildVersion > file.BuildVersion)
        return false;
      else if (this._RevisionVersion < file.RevisionVersion)
        return true;
      else if (this._RevisionVersion > file.RevisionVersion)
        return false;
      else
        return false;
    }

    /// <summary>
    /// Compares only the four version parts; the name is not checked.
    /// </summary>
    public bool IsTheSameVersion(ApplicationFile file)
    {
      if (this.MajorVersion == file.MajorVersion &&
          this.MinorVersion == file.MinorVersion &&
          this.BuildVersion == file.BuildVersion &&
          this.RevisionVersion == file.RevisionVersion)
        return true;
      else
        return false;
    }

    #endregion

  }
}

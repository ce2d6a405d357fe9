namespace BusinessLayer.Applications
{
    /// <summary>Names the web app's assembly, whose version the update info reports.</summary>
    public class SigeTokenGenerator { }
}

// Stand-in for the Windows open-file dialog (comdlg32 through a DLL): there is no dialog here, so nothing is ever chosen.
public class DllFileReader
{
    public string filePath = string.Empty;

    public bool OpenFile() { return false; }
}

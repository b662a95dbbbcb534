// Stand-in for SimpleFileBrowser's FileBrowser: a save dialog that picks a file named after the default filter.
using System.IO;

namespace SimpleFileBrowser
{
  public class FileBrowser
  {
    public delegate void OnSuccess(string path);
    public delegate void OnCancel();

    static string[] filters = new string[0];
    static string defaultFilter;

    public static void SetFilters(bool showAllFilesFilter, params string[] filters)
    {
      FileBrowser.filters = filters;
    }

    public static void SetDefaultFilter(string defaultFilter)
    {
      FileBrowser.defaultFilter = defaultFilter;
    }

    public static void ShowSaveDialog(OnSuccess onSuccess, OnCancel onCancel, bool folderMode,
      string initialPath, string saveButtonText, string title)
    {
      string extension = defaultFilter ?? (filters.Length > 0 ? filters[0] : string.Empty);
      // No dialog shows; onSuccess runs at once and onCancel never does.
      onSuccess(folderMode ? initialPath : Path.Combine(initialPath, "untitled" + extension));
    }
  }
}

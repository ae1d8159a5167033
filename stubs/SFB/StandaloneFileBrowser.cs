// Plain stand-in for StandaloneFileBrowser (SFB, the native folder picker), written from the game's callers.
// The picker answers the folder that the host was given; with none set it answers nothing, as a cancelled panel does.
namespace SFB
{
    public static class StandaloneFileBrowser
    {
        /// The folder the "user" picks; set by the host from a setting or a command. Null or empty = cancel.
        public static string AnsweredFolder { get; set; }

        public static string[] OpenFolderPanel(string title, string directory, bool multiselect)
        {
            return string.IsNullOrEmpty(AnsweredFolder) ? new string[0] : new[] { AnsweredFolder };
        }
    }
}

namespace Dorleren.Omt.Express.UI.Updates.Sd
{
    public partial class UpdatableSdImportantNotesView
    {
        /// <summary>
        /// The strings that the view's markup shows, read from the program's resources.
        /// </summary>
        public static class ResourcesLocal
        {
            public static string NoteAndImport_UpdateDestination_BodyText => Properties.Resources.ResourceManager.GetString(nameof(NoteAndImport_UpdateDestination_BodyText), Properties.Resources.Culture);
        }
    }
}

namespace DefaultProgramsEditorWizard.WizardDialogPages
{
    /// <summary>
    /// The list view of the pages and their designers, which name it without a namespace. It sits
    /// in WizardDialogPages so that every page folder below it finds this one class.
    /// </summary>
    public class ListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// A list in virtual mode shows no groups on Windows. Mono's list would enumerate the
        /// virtual items to lay the groups out and throw, so a virtual list turns them off.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            if (VirtualMode)
            {
                ShowGroups = false;
            }
            base.OnHandleCreated(e);
        }
    }
}

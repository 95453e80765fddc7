/*
 * These tests drive WizardDialog's page history. Open shows the dialog and hooks
 * DialogContentChanged and BackClick, each of which writes one line into log, and only then
 * switches to each page in turn. Every line records the page, whether it is visible and docked to
 * fill, and History as it stands while the event runs. Comparing those lines shows the order of
 * events: the left page is pushed before DialogContentChanged is raised, and BackClick runs before
 * the previous page is shown, while that page still has no parent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Aero.Wizard;
using Xunit;

namespace Tests
{
    public class WizardDialogTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so log starts empty in every
        /// test.
        /// </summary>
        readonly List<string> log = new List<string>();

        WizardDialog Open(params Control[] pages)
        {
            WizardDialog wizard = new WizardDialog();
            wizard.Show();
            // The handlers are attached before any page is switched in, so the first page's change
            // is logged as well, with an empty History.
            wizard.DialogContentChanged += page =>
                log.Add("changed " + page.Name + (page.Visible && page.Dock == DockStyle.Fill ? " shown" : " hidden") + " after " + Names(wizard.History));
            wizard.BackClick += (current, previous) =>
                log.Add("back " + current.Name + "->" + previous.Name + (previous.Parent == null ? " hidden" : " shown"));
            foreach (Control page in pages)
                wizard.SwitchToPage(page);
            return wizard;
        }

        static Control Page(string name) => new UserControl { Name = name };

        static string Names(IEnumerable<Control> pages) => "[" + string.Join(",", pages.Select(p => p.Name)) + "]";

        /// <summary>
        /// The state of the Back button is read from the dialog's btBack field, fetched by name
        /// through Scratch.Field.
        /// </summary>
        static bool BackEnabled(WizardDialog wizard) => Scratch.Field<ImageButton>(wizard, "btBack").Enabled;

        [Fact]
        public void SwitchToPage_PushesTheLeftPageBeforeRaisingTheEventAndBackReturns()
        {
            Control first = Page("first"), second = Page("second"), third = Page("third");
            using (WizardDialog wizard = Open(first, second, third))
            {
                Assert.Equal("[first,second]", Names(wizard.History));
                Assert.True(BackEnabled(wizard));

                // The dialog's own back button goes back: BackClick first, then the page is shown.
                typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(Scratch.Field<ImageButton>(wizard, "btBack"), new object[] { System.EventArgs.Empty });
                // The button click goes back from third to second, and this GoBack then goes back
                // from second to first. That produces the two back lines in the expected log.
                wizard.GoBack(null, null);

                Assert.Equal(new[]
                {
                    "changed first shown after []",
                    "changed second shown after [first]",
                    "changed third shown after [first,second]",
                    "back third->second hidden",
                    "changed second shown after [first]",
                    "back second->first hidden",
                    "changed first shown after []",
                }, log);
                // The page that was left is detached from the dialog, so third has no parent after
                // the dialog goes back past it.
                Assert.Null(third.Parent);
                Assert.False(BackEnabled(wizard));

                log.Clear();
                // With History empty, GoBack raises no event and leaves first shown.
                wizard.GoBack(null, null);
                Assert.Empty(log);
                Assert.True(first.Visible);
            }
        }

        [Fact]
        public void SwitchToPage_ToAPageInHistory_CutsHistoryBeforeIt()
        {
            Control first = Page("first"), parent = Page("parent"), child = Page("child");
            using (WizardDialog wizard = Open(first, parent, child))
            {
                // History holds [first,parent] at this point. Switching to parent drops parent and
                // everything after it, which leaves [first], so the next GoBack lands on first.
                wizard.SwitchToPage(parent);
                Assert.Equal("[first]", Names(wizard.History));
                wizard.GoBack(null, null);
                Assert.Equal("changed first shown after []", log.Last());
            }
        }

        [Fact]
        public void BackButton_FollowsHistoryAfterThePageHandlersRan()
        {
            Control first = Page("first"), last = Page("last");
            using (WizardDialog wizard = Open(first))
            {
                // This handler is added after Open's handlers, so it runs after them and empties
                // History on reaching last. Back is still disabled afterwards, which shows that
                // the button state is set only after all the handlers have run.
                wizard.DialogContentChanged += page => { if (page == last) wizard.History.Clear(); };
                wizard.SwitchToPage(last);
                Assert.False(BackEnabled(wizard));

                // Leaving last pushes it onto History, which enables Back; ClearHistory then
                // disables it again.
                wizard.SwitchToPage(first);
                Assert.True(BackEnabled(wizard));
                wizard.ClearHistory();
                Assert.False(BackEnabled(wizard));
            }
        }

        [Fact]
        public void Close_SetsTheResultAndIsFormClosingUnlessCancelled()
        {
            using (WizardDialog wizard = Open(Page("first")))
            {
                FormClosingEventHandler cancel = (s, e) => e.Cancel = true;
                wizard.FormClosing += cancel;
                // FormClosing is cancelled here, so isFormClosing stays false.
                wizard.Close(DialogResult.Cancel);
                Assert.False(wizard.isFormClosing);

                wizard.FormClosing -= cancel;
                // Without the cancel, Close sets isFormClosing and makes the passed result the
                // DialogResult.
                wizard.Close(DialogResult.OK);
                Assert.True(wizard.isFormClosing);
                Assert.Equal(DialogResult.OK, wizard.DialogResult);
            }
        }
    }
}

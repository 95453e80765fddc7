using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Aero.Wizard;
using DefaultProgramsEditorWizard.Properties;
using FileAssociationLibrary;

namespace DefaultProgramsEditorWizard.WizardDialogPages.FileType
{
	public partial class DeleteVerbPage : UserControl
	{
		WizardDialog Wizard = null;
		ContextMenuPage ContextMenuPage = null;
		Verb SelectedVerb = null;

		// Overhead methods

		public DeleteVerbPage(WizardDialog HostWizard, ContextMenuPage ContextMenuPage, ExtensionInfo SelectedExtension, Verb SelectedVerb)
		{
			this.Wizard = HostWizard;
			this.ContextMenuPage = ContextMenuPage;
			this.SelectedVerb = SelectedVerb;

			this.InitializeComponent();

			string renderedVerb = this.RenderVerb(SelectedVerb);
			this.lbMainInstructions.Text = string.Format(this.lbMainInstructions.Text, renderedVerb);
			this.lbPrecedenceWarning.Text = string.Format(this.lbPrecedenceWarning.Text, renderedVerb);

			// Lists only the verbs overridden by the selected one, highest precedence first.
			for(Verb curVerb = SelectedVerb.LesserPrecedenceVerb; curVerb != null; curVerb = curVerb.LesserPrecedenceVerb)
			{
				this.lvVerbPrecedence.Items.Add(new ListViewItem(new[] {
					curVerb.GetShellDisplayText(),
					this.GetDisplayCommand(curVerb),
					this.GetLocationDisplayText(SelectedExtension, curVerb)
				}));
			}

			// A width of -2 makes the last column fill the rest of the list.
			this.chScope.Width = -2;

			this.clbDeleteSelected.Text = string.Format(this.clbDeleteSelected.Text, renderedVerb);
			// The note names the verb that takes over once the selected one is gone.
			this.clbDeleteSelected.Note = string.Format(this.clbDeleteSelected.Note, this.RenderVerb(SelectedVerb.LesserPrecedenceVerb));
			this.clbDeleteAll.Text = string.Format(this.clbDeleteAll.Text, renderedVerb);
		}

		private string RenderVerb(Verb verb)
		{
			// Get a string that will identifies the given verb.

			string DisplayCommand = this.GetDisplayCommand(verb);

			// "Open" with command "Editor" gives "\"Open\" (with Editor)". An empty command gives
			// just "\"Open\"".
			return "\"" + verb.GetShellDisplayText() + "\"" + (!string.IsNullOrEmpty(DisplayCommand) ? (" (with " + DisplayCommand + ")") : string.Empty);
		}

		private void btCancel_Click(object sender, EventArgs e)
		{
			// Go back to the previous wizard page.

			this.Wizard.GoBack(sender, e);
		}

		private void btHelp_Click(object sender, EventArgs e)
		{
			// Open remote help for this page.

			Helper.RemoteHelp("DeleteVerbPage");
		}

		private void clbDeleteSelected_Click(object sender, EventArgs e)
		{
			// Do work to affect the changes we want.

			this.DeleteSelected();

			// Go back to the previous wizard page.

			this.Wizard.GoBack(sender, e);
		}

		private void clbDeleteAll_Click(object sender, EventArgs e)
		{
			// Do work to affect the changes we want.

			this.DeleteAll();

			// Go back to the previous wizard page.

			this.Wizard.GoBack(sender, e);
		}

		private void DeleteSelected()
		{
			// EditMap maps an original verb to its edited copy. If the selected verb is such a
			// copy, its pending edit is dropped as well.
			if(this.ContextMenuPage.EditMap.Values.Contains(this.SelectedVerb))
			{
				foreach(Verb key in this.ContextMenuPage.EditMap.Keys)
				{
					if(this.ContextMenuPage.EditMap[key] == this.SelectedVerb)
					{
						// Map the edited copy back to its original, so the original is what gets
						// deleted and SelectedVerb points at the original from here on.
						this.SelectedVerb = key;
						break;
					}
				}
				this.ContextMenuPage.EditMap.Remove(this.SelectedVerb);
			}
			this.ContextMenuPage.DeletedVerbs.Add(this.SelectedVerb);
		}

		private void DeleteAll()
		{
			// Must run first: it may swap SelectedVerb for the original, and the walk below
			// follows the original's chain.
			this.DeleteSelected();
			// Stops at the chain's end or at the first verb already deleted, so no verb is added
			// twice.
			for(Verb curVerb = this.SelectedVerb.LesserPrecedenceVerb; curVerb != null && !this.ContextMenuPage.DeletedVerbs.Contains(curVerb); curVerb = curVerb.LesserPrecedenceVerb)
			{
				this.ContextMenuPage.DeletedVerbs.Add(curVerb);
			}
		}

		private string GetLocationDisplayText(ExtensionInfo SelectedExtension, Verb verb)
		{
			// Get a display text string that identifies the extension-relative scope of the given verb.

			if(verb == null || (verb.LesserPrecedenceVerb != null && verb.KeyName == verb.LesserPrecedenceVerb.KeyName && verb.Location == verb.LesserPrecedenceVerb.Location))
			{
				return string.Empty;
			}

			List<string> texts = new List<string>();
			switch(verb.Location)
			{
				case RegistryLocation.SystemProgID:
				case RegistryLocation.UserProgID:
					texts.Add(SelectedExtension.DescriptionInfo.Description + " files");
					break;
				case RegistryLocation.SystemExtension:
				case RegistryLocation.UserExtension:
					texts.Add(SelectedExtension.Extension + " files");
					break;
				case RegistryLocation.SystemPerceivedType:
				case RegistryLocation.UserPerceivedType:
					texts.Add(SelectedExtension.PerceivedType + " files");
					break;
				case RegistryLocation.SystemBaseClass:
				case RegistryLocation.UserBaseClass:
					texts.Add("All extensions");
					break;
				case RegistryLocation.SystemAllFSObjects:
				case RegistryLocation.UserAllFSObjects:
					texts.Add("All file system objects");
					break;
				default:
					return "Unknown";
			}
			// Adds the scopes of every lesser verb. Empty entries and duplicates are dropped, so
			// UserExtension above SystemExtension gives ".txt files" only once.
			texts.Add(this.GetLocationDisplayText(SelectedExtension, verb.LesserPrecedenceVerb));

			return string.Join(", ", texts.Where(s => !string.IsNullOrEmpty(s)).Distinct().ToArray());
		}

		private string GetDisplayCommand(Verb DisplayVerb)
		{
			// Get a string that will identify the program that the verb targets.

			// Get the delegate exec verb info.

			DropTargetInfo ShellDropTarget = DisplayVerb.GetShellDropTarget();
			DelegateExecuteInfo ShellDelegateExecute = DisplayVerb.GetShellDelegateExecute();

			// Check if the verb specifies a delegate execute handler.

			if(ShellDelegateExecute != null)
			{
				// Check if a CLSID was specified on the verb.

				if(!string.IsNullOrEmpty(ShellDelegateExecute.FriendlyTargetName))
				{
					// Return the registered friendly name for the delegate exec's CLSID.

					return ShellDelegateExecute.FriendlyTargetName;
				}
				else
				{
					// Return the CLSID of the delegate exec, because it has no registered friendly name.

					return ShellDelegateExecute.CLSID;
				}
			}
			else if(ShellDropTarget != null && !string.IsNullOrEmpty(ShellDropTarget.CLSID))
			{
				// Check if a CLSID was specified on the verb.

				if(!string.IsNullOrEmpty(ShellDropTarget.FriendlyTargetName))
				{
					// Return the registered friendly name for the drop target CLSID.

					return ShellDropTarget.FriendlyTargetName;
				}
				else if(!string.IsNullOrEmpty(ShellDropTarget.CLSID))
				{
					// Return the CLSID of the drop target, because it has no registered friendly name.

					return ShellDropTarget.CLSID;
				}
			}

			// Check if a program is associated with the extension via the verb.

			// Return the friendly name of the program specified in the verb's Command key and derived from its .exe's file properties.

			return Helper.GetProgramFriendlyName(DisplayVerb.GetShellCommandPath());
		}
	}
}

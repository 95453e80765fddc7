/*
 * These tests drive three Aero controls the way Windows Forms would. Protected handlers are called
 * by reflection through Call. Click builds raw left-button press and release messages and passes
 * them to WndProc. Controls that need a real window handle are first placed on a visible form by
 * Show, and the test disposes that form with using. The tests check that only the split button's
 * arrow end opens its menu, that the search box raises TextChanged for every change to its inner
 * text box, and that glyph clicks and Space change the state each list item keeps in its ImageKey.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Aero.Controls;
using Xunit;

namespace Tests
{
    public class AeroControlsTests
    {
        /// <summary>Calls a protected handler such as OnMouseDown or WndProc, as the window system does.</summary>
        static void Call(Control control, string method, object argument) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new[] { argument });

        /// <summary>A left button press and release at x, y, as window messages.</summary>
        static void Click(Control control, int x, int y)
        {
            // The low 16 bits of lParam hold x and the high 16 bits hold y, so (125, 10) gives 10
            // * 65536 + 125 = 655485. A wParam of 1 marks the left button as held during the
            // press. Reading control.Handle makes the control create its window if it has none
            // yet.
            Call(control, "WndProc", Message.Create(control.Handle, 0x201, (IntPtr)1, (IntPtr)((y << 16) | x)));
            // The release goes to the same point with wParam zero, because no button is held after
            // it. The control sees a full click only when the press and the release arrive in this
            // order.
            Call(control, "WndProc", Message.Create(control.Handle, 0x202, IntPtr.Zero, (IntPtr)((y << 16) | x)));
        }

        /// <summary>
        /// The form is returned so that callers can dispose it with using, and disposing the form
        /// also disposes the control added to it.
        /// </summary>
        static Form Show(Control control)
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        [Fact]
        public void SplitButton_ArrowOpensTheMenuWithoutClick_ElsewhereClicks()
        {
            // The test clicks at x = 125 and x = 20, at the two ends of the 130-pixel width. It
            // expects the right end to open DropDownMenu and the left end to raise Click.
            SplitButton button = new SplitButton { Size = new Size(130, 26), Text = "Save   ", DropDownMenu = new ContextMenuStrip() };
            button.DropDownMenu.Items.Add("Save to Registry");
            int clicks = 0;
            button.Click += delegate { clicks++; };
            using (Show(button))
            {
                Click(button, 125, 10);
                Assert.True(button.DropDownMenu.Visible);
                Assert.Equal(0, clicks);
                // The menu is closed here, so the later check that it is hidden tests the body
                // click and not a menu left open by the arrow click.
                button.DropDownMenu.Close();

                // PerformClick gives the first count and the body click at x = 20 gives the
                // second, so clicks ends at 2.
                button.PerformClick();
                Click(button, 20, 10);
                Assert.Equal(2, clicks);
                Assert.False(button.DropDownMenu.Visible);
            }
        }

        [Fact]
        public void SearchBox_TextFollowsTheInnerBoxAndEveryChangeIsRaised()
        {
            SearchBox box = new SearchBox();
            List<string> seen = new List<string>();
            // The handler reads box.Text, so each entry shows that the outer Text already matches
            // the inner box when TextChanged is raised. The three changes give exactly three
            // entries.
            box.TextChanged += delegate { seen.Add(box.Text); };
            box.SearchTextBox.Text = "ab";
            box.SearchTextBox.AppendText("c");
            box.SearchTextBox.Clear();
            Assert.Equal(new[] { "ab", "abc", "" }, seen);
        }

        [Fact]
        public void MixedStateListView_GlyphClickAndSpaceToggle()
        {
            // Each item's state lives in its ImageKey, so the three keys start the items in three
            // different states.
            MixedStateListView list = new MixedStateListView { View = View.Details, Size = new Size(300, 120), FullRowSelect = true };
            list.Columns.Add("Extension", 120);
            foreach (string key in new[] { "unchecked", "mixed", "checked" })
                list.Items.Add(new ListViewItem(key) { ImageKey = key });
            using (Show(list))
            {
                foreach (ListViewItem item in list.Items)
                {
                    Rectangle glyph = item.GetBounds(ItemBoundsPortion.Icon);
                    // The press lands 4 pixels inside each icon's bounds. The expected result
                    // traces unchecked to checked, mixed to checked, and checked to unchecked.
                    Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, glyph.X + 4, glyph.Y + 4, 0));
                }
                Assert.Equal(new[] { "checked", "checked", "unchecked" }, ImageKeys(list));

                // A click on the label selects the row without toggling it; Space toggles it.
                Rectangle label = list.Items[2].GetBounds(ItemBoundsPortion.Label);
                Call(list, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, label.X + 10, label.Y + 4, 0));
                // Selection is set directly, so the Space key that follows acts on item 2 and
                // nothing else.
                list.Items[2].Selected = true;
                Assert.Equal("unchecked", list.Items[2].ImageKey);
                Call(list, "OnKeyDown", new KeyEventArgs(Keys.Space));
                // Space turns item 2 from unchecked to checked, and Down must not toggle anything,
                // so all three items end up checked.
                Call(list, "OnKeyDown", new KeyEventArgs(Keys.Down));
                Assert.Equal(new[] { "checked", "checked", "checked" }, ImageKeys(list));
            }
        }

        /// <summary>
        /// The keys are collected in list order, so the assertions compare the states item by item.
        /// </summary>
        static string[] ImageKeys(ListView list)
        {
            List<string> keys = new List<string>();
            foreach (ListViewItem item in list.Items)
                keys.Add(item.ImageKey);
            return keys.ToArray();
        }
    }
}

/*
 * xUnit tests that put a Toolbar on a real form and drive it the way script and users would:
 * loading definitions from strings or files, switching toolbars, clicking items, and checking ids,
 * sizes, images, enabled states and the events raised. Most tests build their control through
 * Host, which applies any look settings before the control joins the form, then loads and shows a
 * toolbar and pumps messages so layout has run before the asserts. Parallel runs are turned off
 * because the tests share process-wide state: the Windows Forms message loop, Console.Error and
 * the static Toolbar.ClickThrough.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Aras.Client.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToolbarTests
{
    /// <summary>
    /// Shared definition with two toolbars. 'main' holds one item of each kind: a button, a
    /// separator, a choice whose entries carry an id, a value or neither, an edit with a size and
    /// text, and a drop-down with a menu and a check item. 'other' holds a single button, so a
    /// switch to it can be checked.
    /// </summary>
    const string Main =
        "<toolbars><toolbar id='main'>" +
        "<button id='save' tooltip='Save it'>Save</button>" +
        "<separator/>" +
        "<choice id='kind' label='Kind'><choiceitem id='a1'>Alpha</choiceitem><choiceitem value='b2'>Beta</choiceitem><choiceitem>Gamma</choiceitem></choice>" +
        "<edit id='name' label='Name' size='10' text='hello'/>" +
        "<drop_down_button id='more' text='More'><menu id='open'>Open</menu><checkitem id='bold' checked='true'>Bold</checkitem></drop_down_button>" +
        "</toolbar><toolbar id='other'><button id='x'>X</button></toolbar></toolbars>";

    /// <summary>
    /// setUp runs before the control joins the form, so borders, button size, font or a suspended
    /// layout are already set when the items are built from the XML.
    /// </summary>
    static Toolbar Host(Form form, string xml, string id, Action<Toolbar> setUp = null)
    {
        Toolbar toolbar = new Toolbar();
        toolbar.Dock = DockStyle.Top;
        toolbar.Height = 40;
        if (setUp != null) setUp(toolbar);
        form.Controls.Add(toolbar);
        // The form is shown before loading; the first test shows that Onload has already fired
        // once Show returns.
        form.Show();
        toolbar.LoadToolbarFromStr(xml);
        toolbar.ShowToolbar(id);
        // Lets pending layout and paint messages run, so the bounds and sizes the tests read are
        // settled.
        Application.DoEvents();
        return toolbar;
    }

    [Fact]
    public void HostLoadsShowsAndHearsAClick()
    {
        using (Form form = new Form())
        {
            Toolbar toolbar = new Toolbar();
            bool loaded = false;
            // Subscribed before the control joins the form, since the assert right after Show
            // expects the event to have fired during showing.
            toolbar.Onload += () => loaded = true;
            form.Controls.Add(toolbar);
            form.Show();
            Assert.True(loaded);

            toolbar.LoadToolbarFromStr(Main);
            toolbar.ShowToolbar("main");
            IBaseComIncoming clicked = null;
            toolbar.Onclick += el => clicked = el;
            ((ToolStripItem)toolbar.GetItem("save")).PerformClick();

            Assert.Equal("save", clicked.GetId());
            // The labelled choice and edit each add an empty-id label item in front of themselves,
            // so the ids are save, separator "", label "", kind, label "", name, more, giving
            // "save|||kind||name|more".
            Assert.Equal("save|||kind||name|more", toolbar.GetButtons("|"));
        }
    }

    [Fact]
    public void LoadsFilesAndStringsAndSwitchesToolbars()
    {
        string file = Path.GetTempFileName();
        try
        {
            File.WriteAllText(file, Main);
            using (Form form = new Form())
            {
                // The toolbar loaded from the string is replaced by loading the file: 'main' then
                // carries the file's items, and GetButtonId maps the text Save to the id save.
                Toolbar toolbar = Host(form, "<toolbar id='main'><button id='old'/></toolbar>", "main");
                toolbar.LoadXml(file);
                Assert.Equal("main", toolbar.GetActiveToolbar().GetId());
                Assert.Equal("save", toolbar.GetButtonId("Save"));

                toolbar.ShowToolbar("other");
                Assert.Equal("other", toolbar.GetActiveToolbar().GetId());
                // After the switch a single child remains, so showing another toolbar replaces the
                // strip instead of adding a second one.
                Assert.Single(toolbar.Controls);
                Assert.Equal("x", toolbar.GetButtons(","));

                toolbar.Hide();
                toolbar.Show();
                Assert.True(toolbar.Visible);
            }
        }
        finally
        {
            File.Delete(file);
        }
    }

    [Fact]
    public void ReportsClicksChangesAndMenuItems()
    {
        using (Form form = new Form())
        {
            Toolbar toolbar = Host(form, Main, "main");
            List<string> heard = new List<string>();
            toolbar.Onclick += el => heard.Add("click " + el.GetId());
            toolbar.OnChange += el => heard.Add("change " + ((ITComboBoxComIncoming)el).GetSelectedItem());
            toolbar.OnDropDownItemClick += id => heard.Add("item " + id);

            ((ToolStripItem)toolbar.GetItem("save")).PerformClick();
            // Opening the drop-down raises Onclick for it ("click more"). Selecting index 1 raises
            // OnChange, and GetSelectedItem gives b2, the second entry's value attribute. Menu and
            // check items report their ids through OnDropDownItemClick, including an item added at
            // run time under another menu item.
            TDropDownButton more = (TDropDownButton)toolbar.GetItem("more");
            more.ShowDropDown();
            more.HideDropDown();
            ((ToolStripComboBox)toolbar.GetItem("kind")).SelectedIndex = 1;
            more.DropDownItems["open"].PerformClick();
            more.DropDownItems["bold"].PerformClick();
            TDropDownButtonMenuElement open = (TDropDownButtonMenuElement)more.DropDownItems["open"];
            open.Add("recent", "Recent").PerformClick();
            // Once open has a child of its own, clicking it raises nothing, which is why the
            // expected list holds only one "item open".
            open.PerformClick();

            Assert.Equal(new[] { "click save", "click more", "change b2", "item open", "item bold", "item recent" }, heard);
            // bold starts checked, and the single click above unchecks it.
            Assert.False(((TDropDownButtonMenuElement)more.DropDownItems["bold"]).GetCheck());
        }
    }

    [Fact]
    public void SingleCheckLeavesOnlyTheClickedItemChecked()
    {
        using (Form form = new Form())
        {
            Toolbar toolbar = Host(form,
                "<toolbar id='t'><drop_down_button id='view' singlecheck='true'>" +
                "<checkitem id='list' checked='true'>List</checkitem><checkitem id='grid'>Grid</checkitem></drop_down_button></toolbar>", "t");
            TDropDownButton view = (TDropDownButton)toolbar.GetItem("view");
            // The second click on the already checked grid leaves it checked: in a singlecheck
            // drop-down a click only checks the clicked item and unchecks the others.
            view.DropDownItems["grid"].PerformClick();
            view.DropDownItems["grid"].PerformClick();

            Assert.False(((TDropDownButtonMenuElement)view.DropDownItems["list"]).GetCheck());
            Assert.True(((TDropDownButtonMenuElement)view.DropDownItems["grid"]).GetCheck());
        }
    }

    [Fact]
    public void ImagesResolveAgainstTheBaseAndLabelsSwitch()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        try
        {
            using (Bitmap bitmap = new Bitmap(16, 16))
            {
                bitmap.Save(Path.Combine(folder, "icon.png"), ImageFormat.Png);
            }
            using (Form form = new Form())
            {
                // SetImageBase runs in setUp, before loading, so each loader resolves icon.png
                // inside the temporary folder; none.png does not exist there, so lost gets no
                // image.
                Toolbar toolbar = Host(form,
                    "<toolbar id='t'><button id='pic' image='icon.png'>Picture</button><button id='lost' image='none.png'>Lost</button>" +
                    "<drop_down_button id='menu' image='icon.png'><menu id='m' image='icon.png'>M</menu><menu id='plain'>P</menu></drop_down_button></toolbar>", "t",
                    t => t.SetImageBase(folder));
                TButton pic = (TButton)toolbar.GetItem("pic");
                TButton lost = (TButton)toolbar.GetItem("lost");
                TDropDownButton menu = (TDropDownButton)toolbar.GetItem("menu");

                Assert.Equal(16, pic.Image.Width);
                Assert.NotNull(menu.Image);
                Assert.NotNull(menu.DropDownItems["m"].Image);
                Assert.Null(menu.DropDownItems["plain"].Image);
                Assert.Null(lost.Image);
                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, lost.DisplayStyle);
                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, pic.DisplayStyle);

                // ShowLabels runs the assignment of every kept loader again. Without labels, an
                // imaged button shows its image alone and takes ButtonsSize exactly, while lost
                // has no image and keeps ImageAndText. With labels back, pic is wider than
                // ButtonsSize but keeps its height.
                toolbar.ShowLabels(false);
                Assert.Equal(ToolStripItemDisplayStyle.Image, pic.DisplayStyle);
                Assert.Equal(toolbar.ButtonsSize, pic.Size);
                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, lost.DisplayStyle);

                toolbar.ShowLabels(true);
                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, pic.DisplayStyle);
                Assert.True(pic.Width > toolbar.ButtonsSize.Width);
                Assert.Equal(toolbar.ButtonsSize.Height, pic.Height);
            }
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ComboKeepsValuesBesideItsEntries()
    {
        using (Form form = new Form())
        {
            Toolbar toolbar = Host(form, Main.Replace("<choice id='kind'", "<choice id='kind' width='150'") +
                "", "main");
            // Loading a second definition leaves 'main' shown, so GetItem still finds kind. The
            // choice without a width is sized from its entry once 'w' is shown.
            toolbar.LoadToolbarFromStr("<toolbar id='w'><choice id='auto'><choiceitem>A rather long entry</choiceitem></choice></toolbar>");
            TComboBox kind = (TComboBox)toolbar.GetItem("kind");
            ITComboBoxComIncoming combo = kind;

            Assert.Equal(150, kind.Width);
            toolbar.ShowToolbar("w");
            Assert.True(((ToolStripItem)toolbar.GetItem("auto")).Width > SystemInformation.VerticalScrollBarThumbHeight);

            // GetSelectedItem gives an entry's id when it has one (a1), otherwise its value (b2),
            // otherwise its text (Gamma). SetSelected accepts any of these, and an unknown key
            // leaves the selection at index 1.
            Assert.Equal("a1", combo.GetSelectedItem());
            combo.SetSelected("Gamma");
            Assert.Equal("Gamma", combo.GetSelectedItem());
            combo.SetSelected("b2");
            Assert.Equal(1, combo.GetSelectedIndex());
            combo.SetSelected("unknown");
            Assert.Equal(1, combo.GetSelectedIndex());

            combo.AddSeparator();
            combo.Add("d4", "Delta");
            combo.Add("e5");
            // The separator is not counted: Alpha, Beta, Gamma, Delta and e5 make five entries,
            // which puts e5 at index 4.
            Assert.Equal(5, combo.GetItemCount());
            Assert.Equal("e5", combo.GetItem(4));
            combo.SetSelected("Delta");
            Assert.Equal("d4", combo.GetSelectedItem());

            // Removing Alpha by its text moves Beta to index 0, and the selection stays on Beta,
            // so b2 is still reported.
            combo.Remove("Alpha");
            Assert.Equal("Beta", combo.GetItem(0));
            Assert.Equal("b2", combo.GetSelectedItem());
            combo.RemoveAll();
            Assert.Equal(0, combo.GetItemCount());
            combo.Add("only");
            // Once the last entry is removed, the combo is hidden.
            combo.Remove("only");
            Assert.False(kind.Visible);

            combo.Disable();
            // Disable also greys the label shown in front of the combo.
            Assert.False(kind.controlLabel.Enabled);
            combo.Enable();
            Assert.True(kind.controlLabel.Enabled);
        }
    }

    [Fact]
    public void TextBoxReadsItsAttributesAndGreysItsLabel()
    {
        using (Form form = new Form())
        {
            // With the host's layout suspended the strip keeps the sizes its items set: Mono's
            // layout would size a text box to its text.
            Toolbar toolbar = Host(form, Main, "main", t => t.SuspendLayout());
            TTextBox box = (TTextBox)toolbar.GetItem("name");
            ITextBoxComIncoming text = box;

            // For size='10' the expected width is 11 × 8 = 88, and the height is three pixels less
            // than ButtonsSize.
            Assert.Equal(new Size(11 * 8, toolbar.ButtonsSize.Height - 3), box.Size);
            Assert.Equal("hello", text.GetText());
            text.SetText("world");
            Assert.Equal("world", box.Text);

            text.Disable();
            Assert.False(box.Enabled);
            Assert.False(box.controlLabel.Enabled);
            text.Enable();
            // SetEnabled(false) leaves the label enabled, unlike Disable above.
            text.SetEnabled(false);
            Assert.True(box.controlLabel.Enabled);
        }
    }

    [Fact]
    public void AnswersForItemsOfTheActiveToolbar()
    {
        using (Form form = new Form())
        {
            Toolbar toolbar = Host(form, Main, "main");
            ITToolbarComIncoming active = toolbar.GetActiveToolbar();
            TTextBox name = (TTextBox)toolbar.GetItem("name");

            // Hiding an item also hides its label, and showing the item brings the label back.
            toolbar.HideItem("name");
            Assert.False(toolbar.IsButtonVisible("name"));
            Assert.False(name.controlLabel.Available);
            toolbar.ShowItem("name");
            Assert.True(toolbar.IsButtonVisible("name"));
            Assert.True(name.controlLabel.Available);

            // GetItemSize returns "width,height" with the label's width added to the field's. An
            // empty id matches the separator, the first empty-id item at index 1, and an unknown
            // id gives "".
            Assert.Equal((name.Width + name.controlLabel.Width) + "," + name.Height, active.GetItemSize("name"));
            ToolStripItem separator = ((ToolStrip)active).Items[1];
            Assert.Equal(separator.Width + "," + separator.Height, active.GetItemSize(""));
            Assert.Equal("", active.GetItemSize("unknown"));

            ToolStripItem save = (ToolStripItem)toolbar.GetItem("save");
            // GetButtonXY gives the item's centre with integer halves, e.g. Left 3 and Width 41
            // give x = 3 + 20 = 23.
            Assert.Equal((save.Bounds.Left + save.Width / 2) + "," + (save.Bounds.Top + save.Height / 2), toolbar.GetButtonXY("save"));
            Assert.Equal("Save", toolbar.GetButtonLabelById("save"));
            Assert.Equal("", toolbar.GetButtonId("Nothing"));
            Assert.Equal("", toolbar.GetButtonXY("unknown"));

            Assert.True(toolbar.IsButtonEnabled("save"));
            // Disabling the whole toolbar makes its items report disabled, and Enable restores
            // them.
            toolbar.Disable();
            Assert.False(toolbar.IsButtonEnabled("save"));
            toolbar.Enable();
            Assert.True(toolbar.IsButtonEnabled("save"));
        }
    }

    [Fact]
    public void AFailedCallIsReportedAndRethrown()
    {
        using (Form form = new Form())
        using (StringWriter error = new StringWriter())
        {
            Toolbar toolbar = Host(form, Main, "main");
            TextWriter stderr = Console.Error;
            Console.SetError(error);
            try
            {
                // GetButtons(null) throws; the handler writes the exception to Console.Error
                // before it is rethrown. Restoring stderr in finally keeps later output off the
                // captured writer.
                Assert.Throws<ArgumentNullException>(() => toolbar.GetButtons(null));
            }
            finally
            {
                Console.SetError(stderr);
            }
            Assert.Contains("ArgumentNullException", error.ToString());
        }
    }

    [Fact]
    public void DropDownButtonAndMenuElementsAreDrivenByScript()
    {
        using (Form form = new Form())
        {
            Toolbar toolbar = Host(form,
                "<toolbar id='t'><drop_down_button id='off' disabled='true'>Off</drop_down_button><drop_down_button id='dd'>Menu</drop_down_button></toolbar>", "t");
            Assert.False(toolbar.IsButtonEnabled("off"));
            ITDropDownButtonComIncoming dd = (ITDropDownButtonComIncoming)toolbar.GetItem("dd");

            // Empty text makes the item show its command id, so file displays "file". The check
            // item starts checked and disabled, as passed.
            ITDropDownButtonMenuElementComIncoming file = dd.Add("file", "");
            ITDropDownButtonMenuElementComIncoming wrap = dd.AddCheckItem("wrap", "Wrap", true, false);
            Assert.Equal(2, dd.GetItemCount());
            Assert.Equal("file", ((ToolStripItem)file).Text);
            Assert.True(wrap.GetCheck());
            Assert.False(((ToolStripItem)wrap).Enabled);

            file.Add("new", "New");
            Assert.Equal(1, file.GetItemCount());
            file.RemoveAll();
            Assert.Equal(0, file.GetItemCount());
            file.Disable();
            Assert.False(((ToolStripItem)file).Enabled);

            dd.DisplayDropDownArrow(false);
            Assert.False(((TDropDownButton)dd).ShowDropDownArrow);
            Rectangle bounds = ((ToolStripItem)dd).Bounds;
            Assert.Equal(bounds.Left + "|" + bounds.Top + "|" + bounds.Width + "|" + bounds.Height, dd.GetBounds());
            // GetBounds gives left|top|width|height joined by pipes, for menu elements as well as
            // for the button.
            Assert.Equal(4, file.GetBounds().Split('|').Length);
            dd.Disable();
            Assert.False(toolbar.IsButtonEnabled("dd"));
            dd.RemoveAll();
            Assert.Equal(0, dd.GetItemCount());
        }
    }

    [Fact]
    public void LookSetBeforeLoadingReachesTheItems()
    {
        using (Font font = new Font(FontFamily.GenericSansSerif, 12))
        using (Form form = new Form())
        {
            Toolbar toolbar = Host(form, Main, "main", t =>
            {
                t.TopBorder = 2;
                t.BottomBorder = 3;
                t.ButtonsSize = new Size(30, 30);
                t.ToolbarFont = font;
                // Suspended for the sizes, as in the text box test; resumed for the borders.
                t.SuspendLayout();
            });
            ToolStrip strip = (ToolStrip)toolbar.GetActiveToolbar();

            // TopBorder and BottomBorder become the items' top and bottom margins. The edit's
            // height is 30 − 3 = 27 from ButtonsSize, and the strip uses the very Font instance
            // that was set.
            Assert.Equal(new Padding(0, 2, 0, 3), strip.Items[1].Margin);
            Assert.Equal(27, ((ToolStripItem)toolbar.GetItem("name")).Height);
            Assert.Same(font, strip.Font);

            // Layout is resumed here so the strip paints with its borders before its pixels are
            // checked.
            toolbar.ResumeLayout();

            using (Bitmap bitmap = new Bitmap(strip.Width, strip.Height))
            {
                strip.DrawToBitmap(bitmap, new Rectangle(Point.Empty, strip.Size));
                // The test expects ControlLightLight in the top row of the strip, three pixels in
                // from the right edge.
                Assert.Equal(SystemColors.ControlLightLight.ToArgb(), bitmap.GetPixel(strip.Width - 3, 0).ToArgb());
            }
        }
    }

    [Fact]
    public void ClickThroughTurnsActivateAndEatIntoActivate()
    {
        // Mono sends no WM_MOUSEACTIVATE, so the message TToolbar.WndProc passes on is built here.
        try
        {
            foreach (bool on in new[] { true, false })
            {
                // For each setting, the result starts at 2. With ClickThrough on, the handler
                // rewrites it to 1; with it off, it leaves 2.
                Toolbar.ClickThrough = on;
                Message m = Message.Create(IntPtr.Zero, 0x21, IntPtr.Zero, IntPtr.Zero);
                m.Result = (IntPtr)2;
                ClickThroughSupport.OnMouseActivateNotification(Toolbar.ClickThrough, ref m);
                Assert.Equal(on ? 1 : 2, (int)m.Result);
            }
        }
        finally
        {
            // ClickThrough is static, so it is reset for the other tests in the process.
            Toolbar.ClickThrough = false;
        }
    }
}

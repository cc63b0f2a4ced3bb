using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Aras.Client.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToolbarTests
{
    const string Main =
        "<toolbars><toolbar id='main'>" +
        "<button id='save' tooltip='Save it'>Save</button>" +
        "<separator/>" +
        "<choice id='kind' label='Kind'><choiceitem id='a1'>Alpha</choiceitem><choiceitem value='b2'>Beta</choiceitem><choiceitem>Gamma</choiceitem></choice>" +
        "<edit id='name' label='Name' size='10' text='hello'/>" +
        "<drop_down_button id='more' text='More'><menu id='open'>Open</menu><checkitem id='bold' checked='true'>Bold</checkitem></drop_down_button>" +
        "</toolbar><toolbar id='other'><button id='x'>X</button></toolbar></toolbars>";

    static Toolbar Host(Form form, string xml, string id, Action<Toolbar> setUp = null)
    {
        Toolbar toolbar = new Toolbar();
        toolbar.Dock = DockStyle.Top;
        toolbar.Height = 40;
        if (setUp != null) setUp(toolbar);
        form.Controls.Add(toolbar);
        form.Show();
        toolbar.LoadToolbarFromStr(xml);
        toolbar.ShowToolbar(id);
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
                Toolbar toolbar = Host(form, "<toolbar id='main'><button id='old'/></toolbar>", "main");
                toolbar.LoadXml(file);
                Assert.Equal("main", toolbar.GetActiveToolbar().GetId());
                Assert.Equal("save", toolbar.GetButtonId("Save"));

                toolbar.ShowToolbar("other");
                Assert.Equal("other", toolbar.GetActiveToolbar().GetId());
                Assert.Equal(1, toolbar.Controls.Count);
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
            TDropDownButton more = (TDropDownButton)toolbar.GetItem("more");
            more.ShowDropDown();
            more.HideDropDown();
            ((ToolStripComboBox)toolbar.GetItem("kind")).SelectedIndex = 1;
            more.DropDownItems["open"].PerformClick();
            more.DropDownItems["bold"].PerformClick();
            TDropDownButtonMenuElement open = (TDropDownButtonMenuElement)more.DropDownItems["open"];
            open.Add("recent", "Recent").PerformClick();
            open.PerformClick();

            Assert.Equal(new[] { "click save", "click more", "change b2", "item open", "item bold", "item recent" }, heard);
            Assert.False(((TDropDownButtonMenuElement)more.DropDownItems["bold"]).GetCheck());
        }
    }
}

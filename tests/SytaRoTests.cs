/*
 * Tests the SytaRo web part against a SQLite file named PersonDatabase.mdb. Each test builds that
 * file from the schema script and seed rows in a new temporary working directory, then creates a
 * Part hosted in a Page. It drives the Part with simulated button post-backs and checks the list
 * box, Title, rendered HTML and, through the sqlite3 tool, the stored rows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Xunit;

public class SytaRoTests
{
    /// <summary>
    /// Reaches child controls by position: 0 handles the post-back, 1 is the list box and 2 is the
    /// text input.
    /// </summary>
    class Part : SytaRo.SytaRo
    {
        public Part()
        {
            new Page { EnableEventValidation = false }.Controls.Add(this);
            EnsureChildControls();
        }

        public string[] Items => ((ListBox)Controls[1]).Items.Cast<ListItem>().Select(i => i.Text).ToArray();

        public void Click(string name)
        {
            ((HtmlInputText)Controls[2]).Value = name;
            ((IPostBackEventHandler)Controls[0]).RaisePostBackEvent("");
        }
    }

    static string Sql(string sql)
    {
        // Pipes the script into sqlite3 on the file in the current directory and returns all it
        // prints, with rows as lines such as 6|Zoe.
        var sqlite = Process.Start(new ProcessStartInfo("sqlite3", "PersonDatabase.mdb") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false });
        sqlite.StandardInput.Write(sql);
        sqlite.StandardInput.Close();
        return sqlite.StandardOutput.ReadToEnd();
    }

    // A fresh working directory whose PersonDatabase.mdb is made from the schema and holds the given rows.
    static void Database(string rows)
    {
        var schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../src/PersonDatabase.sql"));
        // Each test gets an empty random directory, so the relative file name opens a new database
        // there.
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName);
        Sql(schema + rows);
    }

    const string AnnaAndBert = "INSERT INTO PersonTable VALUES (3, 'Anna'), (5, 'Bert');";

    [Fact]
    public void ListsPeopleAndRendersEncodedText()
    {
        Database(AnnaAndBert);
        var part = new Part { Text = "<b>&" };
        var html = new StringWriter();
        part.RenderControl(new HtmlTextWriter(html));
        Assert.Equal(new[] { "3\tAnna", "5\tBert" }, part.Items);
        Assert.EndsWith("<BR>Text Property: &lt;b&gt;&amp;", html.ToString());
    }

    [Fact]
    public void EachClickSetsTitleAndSavesAndListsNameWithNextId()
    {
        Database(AnnaAndBert);
        var part = new Part();
        part.Click("Zoe");
        part.Click("Yan");
        Assert.Equal("Yan", part.Title);
        Assert.Equal(new[] { "3\tAnna", "5\tBert", "6\tZoe", "7\tYan" }, part.Items);
        // Bert's 5 is the highest ID, so Zoe gets 6 and Yan 7.
        Assert.Equal("6|Zoe\n7|Yan\n", Sql("SELECT * FROM PersonTable WHERE PersonID > 5;"));
    }

    [Fact]
    public void FirstPersonInEmptyTableGets17000()
    {
        Database("");
        var part = new Part();
        part.Click("Zoe");
        Assert.Equal(new[] { "17000\tZoe" }, part.Items);
    }

    [Fact]
    public void FailedSaveStillSetsTitleAndListsNothing()
    {
        Database(AnnaAndBert);
        var part = new Part();
        // The trigger is added after the part is built, so only the insert made by the click
        // aborts with this message.
        Sql("CREATE TRIGGER Refuse BEFORE INSERT ON PersonTable BEGIN SELECT RAISE(ABORT, 'disk full'); END;");
        part.Click("Zoe");
        var html = new StringWriter();
        part.RenderControl(new HtmlTextWriter(html));
        Assert.Equal("Zoe", part.Title);
        Assert.Equal(new[] { "3\tAnna", "5\tBert" }, part.Items);
        Assert.Contains("disk full", html.ToString());
    }
}

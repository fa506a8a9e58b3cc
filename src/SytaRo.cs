/*
 * A SharePoint web part that lists people from a Jet database table and lets a user add one.
 * CreateChildControls builds a button, fills a list box with every PersonTable row, and adds the
 * list and a text box. A server click on the button sets the part's title to the typed text,
 * inserts a new row with that name, and appends it to the same list box field. Render writes the
 * child controls, then the HTML-encoded Text property.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.OleDb;
using Microsoft.SharePoint;
using Microsoft.SharePoint.Utilities;

namespace SytaRo
{
    [Guid("9ace3860-7010-463a-82cb-88d3a192032b")]
    public class SytaRo : WebPart
    {
        private const string defaultText = "sample";
        private string text = defaultText;

        public SytaRo()
            : base()
        {
            // All lets every property, Text included, be exported with the part.
            this.ExportMode = WebPartExportMode.All;
        }

        /// <summary>
        /// Text is stored per user and shown as an editable "Text" setting under Miscellaneous.
        /// </summary>
        [DefaultValue(defaultText)]
        [Category("Miscellaneous")]
        [Browsable(true)]
        [Description("Text Property")]
        [Microsoft.SharePoint.WebPartPages.FriendlyName("Text")]
        [Microsoft.SharePoint.WebPartPages.WebPartStorage(Microsoft.SharePoint.WebPartPages.Storage.Personal)]
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        private HtmlButton _mybutton;
        private HtmlInputText _mytextbox;
        private ListBox _mylist = new ListBox();

        /// <summary>
        /// Runs on postback after CreateChildControls has created _mytextbox and wired this
        /// handler.
        /// </summary>
        public void _mybutton_click(object sender, EventArgs e)
        {
            this.Title = _mytextbox.Value;
           
            //Update database of the input with after the btn click
            string ConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=PersonDatabase.mdb";
            OleDbConnection conn = new OleDbConnection(ConnectString);
            try
            {
                conn.Open();
                OleDbDataAdapter adpt = new OleDbDataAdapter("SELECT PersonID, FirstName FROM PersonTable", conn);
                // The builder derives the INSERT command from the SELECT, so adpt.Update can write
                // the new row.
                OleDbCommandBuilder cb = new OleDbCommandBuilder(adpt);
                DataSet ds = new DataSet();
                adpt.Fill(ds, "PersonTable");
                Console.WriteLine("# rows before change: {0}", ds.Tables["PersonTable"].Rows.Count);
                DataColumn[] keys = new DataColumn[1];
                keys[0] = ds.Tables["PersonTable"].Columns["PersonID"];
                // With PersonID as key, adding a row whose ID already exists throws at Rows.Add.
                ds.Tables["PersonTable"].PrimaryKey = keys;
                // Only PersonID must be unique, so two people may share a FirstName.
                ds.Tables["PersonTable"].Columns["FirstName"].Unique = false;
                DataRow row = ds.Tables["PersonTable"].NewRow();
                // A new person's ID is one above the highest, or 17000 in an empty table.
                object maxID = ds.Tables["PersonTable"].Compute("MAX(PersonID)", "");
                // For example, a highest PersonID of 17004 gives the new row 17005.
                row["PersonID"] = maxID is DBNull ? 17000 : Convert.ToInt64(maxID) + 1;
                row["FirstName"] = _mytextbox.Value;
                ds.Tables["PersonTable"].Rows.Add(row);
                // Only the added row is pending, so this sends a single INSERT.
                adpt.Update(ds, "PersonTable");
                _mylist.Items.Add(row["PersonID"] + "\t" + row["FirstName"]);
            }
            catch (Exception ex)
            {
                // Any failure, from opening the file to Update, leaves the list unchanged and
                // shows the encoded message below the controls.
                this.Controls.Add(new LiteralControl("<BR>Not saved: " + SPEncode.HtmlEncode(ex.Message)));
            }
            finally
            {
                // Closing here runs whether the save succeeded or threw.
                conn.Close();
            }
        }

        protected override void CreateChildControls()
        {
            _mytextbox = new HtmlInputText();
            _mytextbox.Value = "";

            _mybutton = new HtmlButton();
            _mybutton.InnerText = "Set Web Part Title";

            // The handler is attached before the button joins Controls, so a postback click
            // reaches _mybutton_click.
            _mybutton.ServerClick += new EventHandler(this._mybutton_click);
            this.Controls.Add(_mybutton);

            SaveControlState();

            //Creates the search list box on app load.
            string ConnectString = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=PersonDatabase.mdb";
            OleDbConnection conn = new OleDbConnection(ConnectString);
            conn.Open();
            OleDbDataAdapter adpt = new OleDbDataAdapter("SELECT PersonID, FirstName FROM PersonTable", conn);

            DataSet ds = new DataSet();
            adpt.Fill(ds, "PersonTable");


            foreach (DataRow dr in ds.Tables["PersonTable"].Rows)
            {
                // Each entry reads as ID, a tab, then the name, matching entries added on click.
                _mylist.Items.Add(dr["PersonID"] + "\t" + dr["FirstName"]);
            }
            // Controls render in the order added: button, list, then text box.
            this.Controls.Add(_mylist);
            this.Controls.Add(_mytextbox);
            conn.Close();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderChildren(writer);
            // The Text value is encoded so typed markup shows as text.
            writer.Write("<BR>Text Property: " + SPEncode.HtmlEncode(Text));
        }
    }
}

/*
 * Shows a target device's attributes and commands in two grids and runs each get, set or invoke
 * request on a background thread. DisplayTarget fetches the descriptor dictionaries through the
 * InterProg given to SetInter, fills the grids, starts a get for every attribute and then blocks
 * in ShowDialog. Each row keeps its dictionary in Tag. A request writes its transaction and value
 * into that same dictionary, and DiagUpdateAttr later finds the row by that reference to show the
 * result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using Implementation = DraneVo.Implementation;
using SynoTro.Prototype;

using MellaLor;
using DD = MellaLor.DebugData;

namespace DraneVo.Forms {
	public partial class ProprForm : Form {
		Implementation.InterProg inter;
		TargetDevice device;
		// The last request thread; the attribute dictionaries are its own until it ends.
		Thread worker;

		public ProprForm() {
			InitializeComponent();
		}

		/// <summary>
		/// Must be called before DisplayTarget, which uses inter at once.
		/// </summary>
		public void SetInter(Implementation.InterProg inter) { this.inter = inter; }
		
		private void ProprForm_Load(object sender, EventArgs e) {	}

		/// <summary>
		/// Dictionaries typed attr fill the property grid and those typed cmd fill the command
		/// grid, each in list order; any other entry is skipped.
		/// </summary>
		void PopulateGrids(List<Dictionary<string,object>> list) {
			CtrlProprList.Rows.Clear();
			CtrlCmdList.Rows.Clear();
			CtrlProprList.RowTemplate.Height = 24;
			foreach(Dictionary<string,object> p in list) {
				if(p.ContainsKey("type") && (string)p["type"] == "attr") {
					int rowi = CtrlProprList.Rows.Add(new DataGridViewRow());
					DataGridViewRow row = CtrlProprList.Rows[rowi];
					row.SetValues(p["name"], null, "set", "get");
					row.Height = 24;
					row.Tag = p;
					if(p.ContainsKey("valdef")) {
						row.Cells["value"].Value = p["valdef"];
					}
					// Without a reqset key the attribute is read-only: its value cell is locked,
					// and below its Set button is swapped for an empty text cell.
					if(!p.ContainsKey("reqset"))
						row.Cells["value"].ReadOnly = true;
					if(p.ContainsKey("format")) {
						DataGridViewCellStyle style = new DataGridViewCellStyle();
						style.Format = p["format"].ToString();
						row.Cells["value"].Style = style;
					}
					if(!p.ContainsKey("reqset")) {
						row.Cells["set"] = new DataGridViewTextBoxCell();
						DataGridViewCell btncell = row.Cells["set"];
						btncell.Value = String.Empty;
						btncell.ReadOnly = true;
						// Mono's cell setter inserts instead of replacing: drop the button it pushed aside.
						if(row.Cells.Count > CtrlProprList.ColumnCount)
							row.Cells.RemoveAt(btncell.ColumnIndex + 1);
					}
				}
			}
			foreach(Dictionary<string,object> c in list) {
				if(c.ContainsKey("type") && (string)c["type"] == "cmd") {
					int rowi = CtrlCmdList.Rows.Add(new DataGridViewRow());
					DataGridViewRow row = CtrlCmdList.Rows[rowi];
					row.SetValues(c["name"]);
					row.Height = 24;
					row.Tag = c;
					// A valdef prefills the command's parameter; with none the parameter cell is
					// locked and greyed.
					if(c.ContainsKey("valdef")) {
						row.Cells[1].Value = c["valdef"];
					} else {
						row.Cells[1].Value = String.Empty;
						row.Cells[1].ReadOnly = true;
						row.Cells[1].Style.BackColor = Color.FromKnownColor(KnownColor.Control);
					}
				}
			}
		}

		/// <summary>
		/// Marks every attribute row's dictionary for a get and sends them all on one worker
		/// thread; with no attribute rows no thread starts.
		/// </summary>
		public void UpdateAllAttrs() {
			List<Dictionary<string,object>> attrlist = new List<Dictionary<string,object>>();
			foreach(DataGridViewRow row in CtrlProprList.Rows) {
				Dictionary<string,object> attr = (Dictionary<string,object>)row.Tag;
				if((string)attr["type"] == "attr") {
					attr["transaction"] = "get";
					attrlist.Add(attr);
				}
			}
			if(attrlist.Count > 0)
				(worker = new Thread(new ThreadStart(()=> inter.DiagTargetAttrs(device, attrlist)))).Start();
		}

		public void DisplayTarget(TargetDevice device) {
			this.device = device;
			List<Dictionary<string,object>> p = inter.DiagGetTargetAttrs(device.target);
			PopulateGrids(p);
			UpdateAllAttrs();
			ShowDialog();
		}

		/// <summary>
		/// Shared by both grids. Set parses the text as an Int32 and sends it in normalised form,
		/// so "007" is sent as "7". Get rereads one attribute. A command button invokes with its
		/// parameter text, which must be non-empty.
		/// </summary>
		private void CtrlProprList_CellContentClick(object sender, DataGridViewCellEventArgs e) {
			DataGridView grid = (DataGridView)sender;
			if(grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0) {
				// A click while a request still reads the dictionaries is ignored.
				if(worker != null && worker.IsAlive)
					return;
				Dictionary<string,object> attr = (Dictionary<string,object>)grid.Rows[e.RowIndex].Tag;
				int number = 0;
				string text = (string)grid.Rows[e.RowIndex].Cells[1].Value;
				// The command grid has no Set or Get column, so its button column falls through to
				// the cmd branch.
				if(grid.Columns[e.ColumnIndex] == grid.Columns["Set"]) { //Set
					if(!String.IsNullOrEmpty(text) && Int32.TryParse(text, out number)) {
						attr["transaction"] = "set";
						attr["value"] = number.ToString();
						(worker = new Thread(new ThreadStart(()=> inter.DiagTargetAttrs(device, new List<Dictionary<string,object>>{ attr })))).Start();
					} else
						MessageBox.Show("Invalid value!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				} else if(grid.Columns[e.ColumnIndex] == grid.Columns["Get"]) { //Get
					attr["transaction"] = "get";
					(worker = new Thread(new ThreadStart(()=> inter.DiagTargetAttrs(device, new List<Dictionary<string,object>>{ attr })))).Start();
				} else if((string)attr["type"] == "cmd") {
					attr["transaction"] = "invoke";
					if(!String.IsNullOrEmpty(text)) {
						attr["value"] = text;
						(worker = new Thread(new ThreadStart(()=> inter.DiagTargetAttrs(device, new List<Dictionary<string,object>>{ attr })))).Start();
					} else
						MessageBox.Show("Invalid value!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// The command grid is searched second and wins on a match; a dictionary that matches no
		/// row is ignored.
		/// </summary>
		public void DiagUpdateAttr(Dictionary<string,object> attr) {
			DataGridViewRow row = null;
			foreach(DataGridViewRow r in CtrlProprList.Rows) {
				if(r.Tag == attr) { row = r; break; }
			}
			foreach(DataGridViewRow r in CtrlCmdList.Rows) {
				if(r.Tag == attr) { row = r; break; }
			}
			if(row == null) return;

			DD.Type ctype = (DD.Type)attr["resp"];
			if(attr["transaction"].ToString() == "get") { //'get' results
				// Every 'get' result locks the cell first. Only an acknowledged (integer) result on a settable
				// attribute unlocks it.
				row.Cells[1].ReadOnly = true; //Reset this
				if(ctype == DD.Type.kDebugTypeAck) { //Signed INTEGER
					row.Cells[1].ReadOnly = !attr.ContainsKey("reqset");
					row.Cells[1].Value = attr["value"];
				} else if(ctype == DD.Type.kDebugTypeUnsupported) //Unsupported
					row.Cells[1].Value = "-unsupported-";
				else //Failed, probably
					row.Cells[1].Value = "-failed-";
			} else if(attr["transaction"].ToString() == "invoke" && !row.Cells[1].ReadOnly) { //'invoke' results
				// Reached only for commands whose parameter cell is editable, that is, ones that
				// had a valdef. A refresh key then rereads all attributes.
				if(attr.ContainsKey("refresh")) UpdateAllAttrs();
			}
		}

		/// <summary>
		/// The button's DialogResult.OK already ends ShowDialog.
		/// </summary>
		void CtrlBtnClose_Click(object sender, EventArgs e) { }
	}
}

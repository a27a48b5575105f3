/*
 * Edits a voyage plan as a table of port rows followed by a result row, backed by a
 * PlanVoyageModel shown in a TreeViewAdv. Init must run after construction: it sets the row
 * limits, attaches the model, seeds the common speed, weather and departure inputs from it, wires
 * the model's events and localizes the column headers. Row edits such as insert, delete, move and
 * port autocomplete act on the model's Root.Nodes and on the table's selection. Model events are
 * passed on as this control's own events, some synchronously and some through BeginInvoke.
 * Fetching distances gates the compare and save actions, and clearing first offers to save
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Configure.Workspace;
using TeldeNix.VoyageDistance.Message;
using System.IO;
using TeldeNix.VoyageDistance.Utils;
using System.Drawing;

namespace TeldeNix.VoyageDistance.Controls
{
	public class PlanVoyageControl : UserControl
	{
		/// <summary>
		/// Cached settings singleton; gives the current language for SwitchLanguage and the
		/// resource strings for UpdateColumnHeader.
		/// </summary>
		private SystemConfigure _sysConf = SystemConfigure.Instance();
		List<Port> _portList = new List<Port>();
		/// <summary>
		/// The model Init attaches to the table; the Model property reads it back from the table
		/// rather than from this field.
		/// </summary>
		PlanVoyageModel _model = new PlanVoyageModel();
		/// <summary>
		/// Backing list for ColumnHeader; UpdateColumnHeader rebuilds it.
		/// </summary>
		List<string> _columnHeader = new List<string>();

		/// <summary>
		/// Column headers 1 to 8 come from ResConf strings set in code, so they are rebuilt after
		/// the locale resources are applied.
		/// </summary>
		public void SwitchLanguage()
		{
			Utilities.LocaleUtil.SetLang(_sysConf.Language, this, typeof(PlanVoyageControl));
			UpdateColumnHeader();
		}
		/// <summary>
		/// Column 0 keeps the header from the designer resources; columns 1 to 8 take ResConf
		/// strings. ColumnHeader then receives all nine headers in column order.
		/// </summary>
		private void UpdateColumnHeader()
		{
			// Clearing first keeps one entry per column when the language is switched more than
			// once.
			ColumnHeader.Clear();
			Configure.Systems.ResourcesConfigure res = _sysConf.ResConf;
			planVoyageTable.Columns[1].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_Port);
			planVoyageTable.Columns[2].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_Distance);
			planVoyageTable.Columns[3].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_Weather);
			planVoyageTable.Columns[4].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_Speed);
			planVoyageTable.Columns[5].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_SeaDays);
			planVoyageTable.Columns[6].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_PortDays);
			planVoyageTable.Columns[7].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_Arrival);
			planVoyageTable.Columns[8].Header = res.GetString(TeldeNix.VoyageDistance.Utils.Constants.S_Departure);
			for (int i = 0; i < planVoyageTable.Columns.Count; i++)
			{
				ColumnHeader.Add(planVoyageTable.Columns[i].Header);
			}
		}

		/// <summary>
		/// Returns null until Init assigns the model, because InitializeComponent sets the table's
		/// Model to null.
		/// </summary>
		public PlanVoyageModel Model
		{
			get
			{
				return (PlanVoyageModel)planVoyageTable.Model;
			}
		}

		public List<string> ColumnHeader
		{
			get { return _columnHeader; }
			set { _columnHeader = value; }
		}

		/// <summary>
		/// Reads the flag that DesignCheckBox sets; getDistanceButton_Click uses it to choose
		/// CalDesignDistance over CalcDistance.
		/// </summary>
		public bool IsDesignMode { get { return Model.IsDesignMode; } }

		/// <summary>
		/// Kept in the range 0 to 99 by the CommonWeather setter.
		/// </summary>
		private decimal _commonWeather;
		/// <summary>
		/// Text form of the weather percentage. Zero prints as "0%"; any other value prints with
		/// one decimal, so 12 becomes "12.0%" and 12.5 becomes "12.5%".
		/// </summary>
		private string CommonWeather_disp
		{
			get { return String.Format(CommonWeather == 0 ? "{0:N0}%" : "{0:N1}%", CommonWeather); }
			set
			{
				// Only a trailing '%' is stripped before parsing. Text that does not parse
				// reassigns the current value, which runs the setter again and rewrites the box,
				// so "abc" is replaced by the last good value.
				string temp = value.TrimEnd('%');
				try
				{
					CommonWeather = decimal.Parse(temp);
				}
				catch
				{
					CommonWeather = CommonWeather;
				}
			}

		}
		/// <summary>
		/// The setter clamps the value, stores it, copies it to the model's ComWeather and rewrites
		/// the text box. For example, 150 becomes 99 and -3 becomes 0.
		/// </summary>
		private decimal CommonWeather
		{
			get
			{
				return _commonWeather;
			}
			set
			{
				decimal w;
				if (value < 0)
				{
					w = 0;
				}
				else if (value >= 100)
				{
					w = 99;
				}
				else
				{
					w = value;
				}
				_commonWeather = w;
				((PlanVoyageModel)planVoyageTable.Model).ComWeather = _commonWeather;
				// The box commits its text only on Enter or Leave, so rewriting it here does not
				// call the setter again.
				commonWeatherTextBox.Text = CommonWeather_disp;
			}
		}

		/// <summary>
		/// Builds the child controls only; Init must run before members that use Model.
		/// </summary>
		public PlanVoyageControl()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Raised after Enter in the port editor and after each row or clear button, whether or not
		/// the action took effect.
		/// </summary>
		public event EventHandler<EventArgs> PortChanged;

		/// <summary>
		/// Enter moves to the next port row and opens its editor when MoveNext allows it.
		/// PortChanged is raised in either case.
		/// </summary>
		void port_EnterKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				BeginEditNextPort();
				if (PortChanged != null)
				{
					PortChanged(this, e);
				}
			}
		}

		/// <summary>
		/// Each call also runs BindEvents, which adds another handler to every model event.
		/// </summary>
		public void Init()
		{
			_model.RowCountInit = Constants.PLANVOYAGE_INIPORTCOUNT;
			_model.RowCountMax = Constants.PLANVOYAGE_MAXPORTCOUNT;
			_model.RowCountMin = Constants.PLANVOYAGE_MINPORTCOUNT;
			planVoyageTable.Model = _model;
			// The flag is reset after attaching, so the fresh model starts out unmodified.
			planVoyageTable.Model.IsModified = false;
			// The last child node holds the result row, which cannot be edited.
			planVoyageTable.Root.Children[planVoyageTable.Root.Children.Count - 1].EditEnabled = false;

			planVoyageTable.FillUnEditableWithColor = true;
			planVoyageTable.ShowGridLines = true;
			planVoyageTable.UnEditableFillColor = Color.LightGray;

			RefreshResult();

			// Setting these inputs fires their change handlers, which write the same values back
			// into the model.
			speedNumericUpDown.Value = ((PlanVoyageModel)planVoyageTable.Model).ComSpeed;

			CommonWeather = ((PlanVoyageModel)planVoyageTable.Model).ComWeather;

			departureDateTimePicker.Value = ((PlanVoyageModel)planVoyageTable.Model).ComDeparture;
			BindEvents();
			UpdateColumnHeader();
			// Stays off until getDistanceButton_Click finds HasGetDistance set.
			compareButton.Enabled = false;
		}

		/// <summary>
		/// Model events are relayed outward as this control's events. The port editor and key
		/// handlers drive row navigation.
		/// </summary>
		private void BindEvents()
		{

			((PlanVoyageModel)planVoyageTable.Model).NewPlanVoyage += new EventHandler<PlanVoyageModelEventArgs>(PlanVoyageControl_NewPlanVoyage);
			((PlanVoyageModel)planVoyageTable.Model).ResultChange += new EventHandler<PlanVoyageModelEventArgs>(PlanVoyageControl_ResultChange);
			((PlanVoyageModel)planVoyageTable.Model).SetPort += new EventHandler<PlanVoyageModelEventArgs>(PlanVoyageControl_SetPort);
			((PlanVoyageModel)planVoyageTable.Model).RemovePort += new EventHandler<PlanVoyageModelEventArgs>(PlanVoyageControl_RemovePort);
			((PlanVoyageModel)planVoyageTable.Model).ClearVoyage += new EventHandler<PlanVoyageModelEventArgs>(PlanVoyageControl_ClearVoyage);

			Model.RemoveVoyageLine += new EventHandler<PlanVoyageModelEventArgs>(PlanVoyageControl_RemoveVoyageLine);

			Model.ChangeVoyageName += new EventHandler<PlanVoyageModelEventArgs>(Model_ChangeVoyageName);
			Model.ModelModified += new EventHandler<TreePathEventArgs>(Model_ModelModified);

			Model.ChangeModle += new EventHandler<PlanVoyageModelEventArgs>(PlanVoyageChangeModel);

			planVoyageTable.Model.NodesInserted += new EventHandler<TreeModelEventArgs>(Model_NodesInserted);
			planVoyageTable.Model.NodesRemoved += new EventHandler<TreeModelEventArgs>(Model_NodesRemoved);
			// the designer joins it too: joined once
			planVoyageTable.SelectionChanged -= new EventHandler(planVoyageTable_SelectionChanged);
			planVoyageTable.SelectionChanged += new EventHandler(planVoyageTable_SelectionChanged);
			disUnitlabel.Click += new EventHandler(disUnitlabel_Click);
			timeUnitlabel.Click += new EventHandler(timeUnitlabel_Click);

			// Each text change in the port editor refills its drop-down from the port list.
			port.EditorModify += new EditorModifyEventHandler(portComboBox_TextChanged);
			port.EnterKeyDown += new KeyEventHandler(port_EnterKeyDown);

			planVoyageTable.KeyUp += new KeyEventHandler(planVoyageTable_KeyUp);

		}

		/// <summary>
		/// Space opens the port editor on the selected row, unless the editor is already showing.
		/// </summary>
		void planVoyageTable_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space && planVoyageTable.SelectedNode != null)
			{
				if (port.Editor == null || !port.Editor.Visible)
				{
					port.BeginEdit();
				}
			}
		}

		/// <summary>
		/// VoyageName is stored with the VOYAGEFILE_APPEND suffix, so the suffix is cut off before
		/// display. The label uses the modified or plain format according to e.Modified. A stored
		/// name shorter than the suffix would make Substring throw.
		/// </summary>
		private void Model_ModelModified(object sender, TreePathEventArgs e)
		{
			if (Model != null && !string.IsNullOrEmpty(Model.VoyageName))
			{
				string voyageName = Model.VoyageName.Substring(0, Model.VoyageName.Length - Constants.VOYAGEFILE_APPEND.Length);
				voyageNameLabel.Text = String.Format(e.Modified ? Constants.VF_MODIFIEDVOYAGENAME : Constants.VF_VOYAGENAME, voyageName);
			}
		}
		private void ReleaseEvents()
		{
		}

		/// <summary>
		/// Wired in InitializeComponent after the initial Value is set, so it runs only on later
		/// changes, Init's seeding included.
		/// </summary>
		private void OnComSpeedChange(object sender, EventArgs e)
		{
			((PlanVoyageModel)planVoyageTable.Model).ComSpeed = speedNumericUpDown.Value;
		}
		private void OnComWeatherChange(object sender, EventArgs e)
		{
			((PlanVoyageModel)planVoyageTable.Model).ComWeather = CommonWeather;
		}
		/// <summary>
		/// Departure drives the arrival and departure columns, so the table is repainted to show
		/// the new times.
		/// </summary>
		private void OnComDepartureChange(object sender, EventArgs e)
		{
			((PlanVoyageModel)planVoyageTable.Model).ComDeparture = departureDateTimePicker.Value;
			planVoyageTable.Invalidate();
		}
		private delegate void DoSomethingEventHandler();
		/// <summary>
		/// Can be called from any thread: off the UI thread it marshals with a blocking Invoke, and
		/// on the UI thread it updates directly.
		/// </summary>
		public void RefreshResult()
		{
			if (this.InvokeRequired)
			{
				DoSomethingEventHandler dse = new DoSomethingEventHandler(AnsyRefreshResult);
				this.Invoke(dse);
			}
			else
			{
				AnsyRefreshResult();
			}

		}
		/// <summary>
		/// Writes the model's total distance and days display strings with the current unit
		/// suffixes into the two clickable unit labels, then repaints the table.
		/// </summary>
		private void AnsyRefreshResult()
		{
			SystemConfigure sys = SystemConfigure.Instance();
			disUnitlabel.Text = ((PlanVoyageModel)planVoyageTable.Model).ResDistance_disp + sys.LongUnit;
			timeUnitlabel.Text = ((PlanVoyageModel)planVoyageTable.Model).ResDays_disp + sys.TimeUnit;
			planVoyageTable.Invalidate();
		}

		private void InvalidateTable()
		{
			planVoyageTable.Invalidate();
		}

		/// <summary>
		/// Renames only when the active voyage is oldName plus the suffix. An empty newName clears
		/// the stored name, so the next save asks for a name again.
		/// </summary>
		public void ActiveVoyageNameChange(string oldName, string newName)
		{
			if (Model.VoyageName == oldName + Constants.VOYAGEFILE_APPEND)
			{
				Model.VoyageName = newName == "" ? "" : newName + Constants.VOYAGEFILE_APPEND;
				voyageNameLabel.Text = string.Format(Constants.VF_VOYAGENAME, newName);
			}
		}

		/// <summary>
		/// Raised through delegate BeginInvoke with the port row's id. That call needs a single
		/// subscriber and runs it on a thread-pool thread, so the handler must marshal to the UI
		/// thread itself.
		/// </summary>
		public event SelectedPortChangeEventHandler SelectedPortChange;

		private void planVoyageTable_SelectionChanged(object sender, EventArgs e)
		{
			// Only port rows that are not empty raise SelectedPortChange; the result row and blank
			// rows are ignored.
			if (planVoyageTable.SelectedNode != null)
			{
				BaseRow row = (BaseRow)planVoyageTable.SelectedNode.Tag;
				if (row is PortRow && !row.IsEmpty)
				{
					if (SelectedPortChange != null)
					{
						SelectedPortChange.BeginInvoke(row.Id, null, null);
					}
				}
			}
		}


		void PlanVoyageControl_ResultChange(object sender, PlanVoyageModelEventArgs e)
		{
			RefreshResult();
		}
		public event EventHandler<PlanVoyageModelEventArgs> SetPort;

		/// <summary>
		/// Relayed asynchronously with delegate BeginInvoke, under the same single-subscriber,
		/// thread-pool rule as SelectedPortChange.
		/// </summary>
		void PlanVoyageControl_SetPort(object sender, PlanVoyageModelEventArgs e)
		{
			if (SetPort != null)
			{
				SetPort.BeginInvoke(this, e, null, null);
			}
		}
		/// <summary>
		/// Opens the port editor only when MoveNext actually moved the selection.
		/// </summary>
		private void BeginEditNextPort()
		{
			if (MoveNext())
				port.BeginEdit();
		}
		/// <summary>
		/// Requires a selected node, because SelectedNode is dereferenced without a check.
		/// </summary>
		public bool MoveNext()
		{
			BaseRow curRow = (BaseRow)planVoyageTable.SelectedNode.Tag;
			// The condition reduces to: the current row is a port row, and it is either still
			// empty or one more row fits under CheckTableRowCount. An empty row skips the check; if
			// it is the last port row, InsertRow checks, and a refused insert leaves it selected.
			if ((!(!curRow.IsEmpty && !CheckTableRowCount(1))) && curRow is PortRow)
			{
				// When the next node is the result row, InsertRow("", false) adds a blank row
				// after the current one and selects it, so node is then read back from the
				// selection. For example, on row 5 of 5 with room left, a new row 6 becomes the
				// target.
				TreeNodeAdv node = planVoyageTable.SelectedNode.NextNode;
				if (node.Tag is ResultRow)
				{
					InsertRow("", false);
					node = planVoyageTable.SelectedNode;
				}
				node.IsSelected = true;
				planVoyageTable.SelectedNode = node;
				return true;
			}
			return false;
		}

		public event EventHandler<PlanVoyageModelEventArgs> RemovePort;

		/// <summary>
		/// Relayed synchronously with this control as sender; the next three relays differ only in
		/// the event.
		/// </summary>
		void PlanVoyageControl_RemovePort(object sender, PlanVoyageModelEventArgs e)
		{
			if (RemovePort != null)
			{
				RemovePort(this, e);
			}
		}

		public event EventHandler<PlanVoyageModelEventArgs> NewPlanVoyage;
		void PlanVoyageControl_NewPlanVoyage(object sender, PlanVoyageModelEventArgs e)
		{
			if (NewPlanVoyage != null)
			{
				NewPlanVoyage(this, e);
			}
		}

		public event EventHandler<PlanVoyageModelEventArgs> ClearVoyage;
		/// <summary>
		/// Passes the model's sender on, unlike NewPlanVoyage, which passes this control.
		/// </summary>
		void PlanVoyageControl_ClearVoyage(object sender, PlanVoyageModelEventArgs e)
		{
			if (ClearVoyage != null)
			{
				ClearVoyage(sender, e);
			}
		}

		public event EventHandler<PlanVoyageModelEventArgs> RemoveVoyageLine;
		void PlanVoyageControl_RemoveVoyageLine(object sender, PlanVoyageModelEventArgs e)
		{
			if (RemoveVoyageLine != null)
			{
				RemoveVoyageLine(sender, e);
			}
		}

		/// <summary>
		/// Shows e.VoyageName as given, without the suffix stripping that Model_ModelModified
		/// applies.
		/// </summary>
		private void Model_ChangeVoyageName(object sender, PlanVoyageModelEventArgs e)
		{
			voyageNameLabel.Text = string.Format(Constants.VF_VOYAGENAME, e.VoyageName);

		}

		#region EventHandlers

		/// <summary>
		/// The first call binds the combo to the Port type, showing Name and using ID as the value.
		/// Later calls only empty the existing binding source before refilling it.
		/// </summary>
		private void portComboBox_TextChanged(object sender, EditorModifyEventArgs e)
		{
			if (port.DataSource == null)
			{
				port.DataSource = typeof(Port);
				port.DisplayMember = "Name";
				port.ValueMember = "ID";
			}
			else
			{
				port.BindingSource.Clear();
			}

			// Returns the ports whose names start with the typed text; the loop below filters and
			// caps them.
			Port[] ports = PortConfigure.Instance().GetPortsByNameStartWith(e.Text);
			// PLANVOYAGE_SHOWPORTCOUNT caps how many matches are examined, not how many are added.
			// Ports skipped in NORMAL mode as manual-only still use up slots, so fewer items may be
			// shown.
			for (int i = 0; i < ports.Length && i < Constants.PLANVOYAGE_SHOWPORTCOUNT; i++)
			{
				// In NORMAL mode, ports marked OnlyForManual are left out of the list.
				if ((SystemConfigure.Instance().PlanVoyageMode == PLANVOYAGEMODE.NORMAL) && ports[i].OnlyForManual)
					continue;
				port.BindingSource.Add(ports[i]);

			}
			((ComboBox)port.Editor).SelectedIndex = -1;
			// Clearing the selection can blank the editor, so the typed text is put back whenever
			// some was typed.
			if (e.Text != "")
			{
				port.Editor.Text = e.Text;
			}

		}

		#endregion


		/// <summary>
		/// Ignores the call when nothing is selected or the row is the start row or the result row.
		/// Seq is 1-based and the node index is Seq-1, so the moved row lands at index seq-2. For
		/// example, Seq 3 moves from index 2 to index 1.
		/// </summary>
		public void moveUpButton_Click()
		{
			if (planVoyageTable.SelectedNodes.Count == 0 || ((BaseRow)planVoyageTable.SelectedNode.Tag).IsStart || planVoyageTable.SelectedNode.Tag is ResultRow)
				return;
			int seq = ((BaseRow)planVoyageTable.SelectedNode.Tag).Seq;
			((PlanVoyageModel)planVoyageTable.Model).MoveUp(seq);
			// The old index now holds the row that was swapped down, so the selection is moved to
			// follow the row that moved up.
			planVoyageTable.SelectedNode.IsSelected = false;
			planVoyageTable.Root.Children[seq - 2].IsSelected = true;
			InvalidateTable();

		}
		/// <summary>
		/// Mirror of moveUpButton_Click: the last row and the result row are skipped, and a row
		/// with Seq 3 moves from index 2 to index 3, which is then selected.
		/// </summary>
		public void moveDownButton_Click()
		{
			if (planVoyageTable.SelectedNodes.Count == 0 || ((BaseRow)planVoyageTable.SelectedNode.Tag).IsLast || planVoyageTable.SelectedNode.Tag is ResultRow)
				return;
			int seq = ((BaseRow)planVoyageTable.SelectedNode.Tag).Seq;
			((PlanVoyageModel)planVoyageTable.Model).MoveDown(seq);
			planVoyageTable.SelectedNode.IsSelected = false;
			planVoyageTable.Root.Children[seq].IsSelected = true;
			InvalidateTable();
		}

		/// <summary>
		/// Inserts a blank row before the selection.
		/// </summary>
		public void InsertRow_Click()
		{
			InsertRow("");
		}
		/// <summary>
		/// An empty id inserts a blank row before the selection. A non-empty id instead writes that
		/// port into the selected row, or into the last port row if a non-port row is selected.
		/// </summary>
		public bool InsertRow(string id)
		{
			return InsertRow(id, true);
		}

		/// <summary>
		/// Uses pos as the node index. With a port row selected, pos is Seq-1; with the result row
		/// selected, pos is Count-2, the last port row; with nothing selected it stays 0. For
		/// example, with Seq 4 selected, before inserts at index 3 and the old row becomes Seq 5,
		/// while after inserts at index 4.
		/// </summary>
		private bool InsertRow(string id, bool before)
		{
			PlanVoyageModel model = ((PlanVoyageModel)planVoyageTable.Model);
			BaseRow root = model.Root;
			int pos = 0;
			PortRow row = null;
			TreeNodeAdv selected = planVoyageTable.SelectedNode;
			if (planVoyageTable.SelectedNode != null)
			{
				if (planVoyageTable.SelectedNode.Tag is PortRow)
				{

					pos = ((BaseRow)planVoyageTable.SelectedNode.Tag).Seq - 1;
					// The old row is deselected here; the row that ends up selected is chosen at
					// the end from row.Seq.
					planVoyageTable.SelectedNode.IsSelected = false;
				}
				else
				{
					pos = planVoyageTable.Root.Children.Count - 2;
					planVoyageTable.SelectedNode.IsSelected = false;
				}
			}
			// A non-empty id fills the row at pos with that port instead of inserting a new row,
			// so the row count does not change and no limit check is needed. An empty id inserts a
			// blank row before or after pos, and only if the row limit allows it; a refused insert
			// keeps the selection.
			if (id != "")
			{
				row = (PortRow)model.GetRow(pos);
				InvalidateTable();
			}
			else
			{
				if (!CheckTableRowCount(1))
				{
					planVoyageTable.SelectedNode = selected;
					return false;
				}
				row = new PortRow(null);
				if (before)
				{
					root.Nodes.Insert(pos, row);
					// The ports pushed down lose their times and no longer match the fetched legs.
					if (!model.GetRow(pos + 1).IsEmpty)
						model.HasGetDistance = false;
				}
				else
				{
					root.Nodes.Insert(pos + 1, row);
				}
			}
			if (!string.IsNullOrEmpty(id))
				row.Id = id;
			// The node index is Seq-1, so this selects the row that was just filled or inserted.
			planVoyageTable.Root.Children[row.Seq - 1].IsSelected = true;
			if (planVoyageTable.SelectedNode != null)
			{
				planVoyageTable.ScrollTo(planVoyageTable.SelectedNode);
			}
			return true;
		}
		/// <summary>
		/// Checks the row limit before changing anything. With nothing selected, the last port row
		/// is selected and is then the row deleted.
		/// </summary>
		public void deleteRowButton_Click()
		{
			BaseRow root = ((PlanVoyageModel)planVoyageTable.Model).Root;
			if (!CheckTableRowCount(-1))
				return;
			if (planVoyageTable.SelectedNode == null)
				planVoyageTable.Root.Children[planVoyageTable.Root.Children.Count - 2].IsSelected = true;
			int selectIndex = 0;
			if (planVoyageTable.SelectedNode != null)
			{
				BaseRow curRow = (BaseRow)planVoyageTable.SelectedNode.Tag;

				if (curRow is PortRow)
				{
					// The next selection is the row above the deleted one (Seq-2), or index 0 when
					// the start row is deleted, which is the former second row. For example,
					// deleting Seq 4 selects index 2.
					selectIndex = curRow.Seq - (curRow.IsStart ? 1 : 2);
					root.Nodes.Remove(curRow);
					// The model is told the id of the removed port after it has left Root.Nodes.
					Model.OnRemovePort(curRow.Id);
				}
				else
				{
					// With the result row selected, nothing is removed and the selection moves to
					// the last port row.
					selectIndex = planVoyageTable.Root.Children.Count - 2;
				}
			}
			else
			{
				selectIndex = planVoyageTable.Root.Children.Count - 2;
			}
			planVoyageTable.Root.Children[selectIndex].IsSelected = true;
		}

		/// <summary>
		/// Returns false when the user cancels the save prompt or the save does not complete; the
		/// model is then left as it is.
		/// </summary>
		public bool clearButton_Click()
		{
			PlanVoyageModel model = ((PlanVoyageModel)planVoyageTable.Model);
			if (!CheckAndSave())
			{
				return false;
			}
			model.Clear();
			InvalidateTable();
			return true;
		}

		/// <summary>
		/// Clears without the save prompt that clearButton_Click shows.
		/// </summary>
		public void ModeChangeClear()
		{
			PlanVoyageModel model = ((PlanVoyageModel)planVoyageTable.Model);
			model.Clear();
			InvalidateTable();
		}

		/// <summary>
		/// Returns true when nothing is modified, when the user answers No, or when the save
		/// succeeds. It returns false on Cancel or when saveVoyageButton_Click returns false, for
		/// example because no distances have been fetched yet.
		/// </summary>
		public bool CheckAndSave()
		{
			PlanVoyageModel model = ((PlanVoyageModel)planVoyageTable.Model);
			if (model.IsModified)
			{
				MsgDesResourceProvider msgProvider = MsgDesResourceProvider.Instance();
				MessageShowDlg msgDlg = MessageShowDlg.Instance();
				string mes;
				string title;
				bool doSave = false, isCheck = true;
				msgProvider.GetMessageName(Constants.S_Tip, out title);
				DialogResult r = DialogResult.Yes;
				// An unnamed voyage gets a generic question; a named one gets a message formatted
				// with its name.
				if (model.VoyageName == "")
				{
					msgProvider.GetMessageName(Constants.SF_PVSaveVoyageOrNot, out mes);
					r = msgDlg.ShowTip(mes, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				}
				else
				{
					msgProvider.GetMessageName(TeldeNix.VoyageDistance.Utils.Constants.SF_PVSaveModifyOrNot, out mes);

					r = msgDlg.ShowTip(string.Format(mes, model.VoyageName), title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				}
				if (r == DialogResult.Yes)
				{
					doSave = true;
				}
				else if (r == DialogResult.No)
				{
					doSave = false;
				}
				else
				{
					return false;
				}
				if (doSave)
				{
					isCheck = saveVoyageButton_Click();
				}

				if (doSave && !isCheck)
					return false;

			}
			return true;
		}

		public event AuthoriationEventHandler GetAuthoriation;
		/// <summary>
		/// Proceeds only if a GetAuthoriation subscriber exists and returns true. The calculation
		/// runs synchronously on the UI thread, with save and fetch disabled and a wait cursor
		/// shown until it returns.
		/// </summary>
		public void getDistanceButton_Click()
		{
			if (GetAuthoriation == null || !GetAuthoriation())
				return;
			saveVoyageButton.Enabled = false;
			getDistanceButton.Enabled = false;
			Cursor cursor = this.Cursor;

			this.Cursor = Cursors.WaitCursor;
			Model.Refresh();
			if (IsDesignMode)
			{
				Model.CalDesignDistance();
			}
			else
			{
				Model.CalcDistance();
			}

			this.Cursor = cursor;

			getDistanceButton.Enabled = true;
			saveVoyageButton.Enabled = true;
			// Comparison is enabled only when the fetch produced distances.
			if (Model.HasGetDistance)
				compareButton.Enabled = true;
			else
				compareButton.Enabled = false;
		}

		public event SavePlanVoyageEventHandler SavedPlanVoyage;

		public event GetCategoriesEventHandler GetCategories;
		/// <summary>
		/// Saving requires fetched distances. Without them, a modified voyage only gets a tip and
		/// the method returns false, which also makes CheckAndSave and clearing stop.
		/// </summary>
		public bool saveVoyageButton_Click()
		{
			
			PlanVoyageModel model = ((PlanVoyageModel)planVoyageTable.Model);
			if (model.HasGetDistance)
			{
				//save dialog
				if (model.VoyageName == "")
				{
					NewVoyageDlg dlg = new NewVoyageDlg();
					if (GetCategories != null)
					{
						dlg.Categories = GetCategories();
					}
					else
					{
						dlg.Categories = WorkspaceConfigure.Instance().GetCategories("/workspace");
					}

					if (dlg.ShowDialog() == DialogResult.OK)
					{
						if (SaveNewPlanVoyage != null)
						{
							if (!SaveNewPlanVoyage(this, new PlanVoyageModelEventArgs(dlg.VoyageName, dlg.Category)))
							{
								return false;
							}
						}
						model.VoyageName = dlg.VoyageName;
					}
					else
					{
						return false;
					}
				}
				else if (!model.IsModified)
				{
					return false;
				}
				WorkspaceConfigure wc = WorkspaceConfigure.Instance();

				// The file goes into the directory of the workspace file, under the voyage name.
				model.Save(Path.Combine(Path.GetDirectoryName(wc.FilePath), model.VoyageName));
				if (SavedPlanVoyage != null)
				{
					SavedPlanVoyage(this, new PlanVoyageModelEventArgs(model.VoyageName, ""));
				}
				MessageShowDlg msgShow = MessageShowDlg.Instance();
				msgShow.ShowTip(Constants.MFI_SAVESUCC);
				return true;
			}
			else
			{
				if (model.IsModified)
				{
					MessageShowDlg msgShow = MessageShowDlg.Instance();
					msgShow.ShowTip(Constants.PVW_CANONLYSAVE);
				}
			}
			return false;
		}

		/// <summary>
		/// Checks the node count that would result from adding delta. It refuses when the result is
		/// above RowCountMax+1 or at most RowCountMin, showing a tip when the message resource is
		/// found. For example, if RowCountMax were 20, adding to 21 nodes gives 22 and is refused;
		/// if RowCountMin were 2, removing from 3 nodes gives 2 and is refused.
		/// </summary>
		private bool CheckTableRowCount(int delta)
		{
			BaseRow root = ((PlanVoyageModel)planVoyageTable.Model).Root;
			int cur = root.Nodes.Count + delta;
			MsgDesResourceProvider msgProvider = MsgDesResourceProvider.Instance();
			MessageShowDlg msgDlg = MessageShowDlg.Instance();
			string mes, title;
			msgProvider.GetMessageName(Constants.S_Tip, out title);

			if (cur > Model.RowCountMax + 1)
			{
				if (msgProvider.GetMessageName(Constants.SF_PVMaxRowCount, out mes))
				{
					msgDlg.ShowTip(string.Format(mes, Model.RowCountMax), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return false;
			}
			else if (cur <= Model.RowCountMin)
			{
				if (msgProvider.GetMessageName(Constants.SF_PVMinRowCount, out mes))
				{
					msgDlg.ShowTip(string.Format(mes, Model.RowCountMin), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				return false;
			}
			return true;
		}

		public delegate void EnableGetDisatnceEventHandler(bool b);

		/// <summary>
		/// Can be called from any thread; off the UI thread it marshals with a blocking Invoke.
		/// </summary>
		public void EnableGetDistance(bool b)
		{
			if (getDistanceButton.InvokeRequired)
			{
				EnableGetDisatnceEventHandler e = new EnableGetDisatnceEventHandler(EnableGetDistanceAnsy);
				this.Invoke(e, new object[] { b });
			}
			else
			{
				EnableGetDistanceAnsy(b);
			}
		}

		/// <summary>
		/// Sets the button directly, so it must run on the UI thread.
		/// </summary>
		public void EnableGetDistanceAnsy(bool b)
		{
			getDistanceButton.Enabled = b;
		}

		/// <summary>
		/// Each button wrapper raises PortChanged after the action, even when the action was
		/// refused.
		/// </summary>
		private void moveUpButton_Click(object sender, EventArgs e)
		{
			moveUpButton_Click();
			if (PortChanged != null)
			{
				PortChanged(this, e);
			}
		}

		private void moveDownButton_Click(object sender, EventArgs e)
		{
			moveDownButton_Click();
			if (PortChanged != null)
			{
				PortChanged(this, e);
			}
		}

		private void InsertRow_Click(object sender, EventArgs e)
		{
			InsertRow_Click();
			if (PortChanged != null)
			{
				PortChanged(this, e);
			}
		}

		private void deleteRowButton_Click(object sender, EventArgs e)
		{
			deleteRowButton_Click();
			if (PortChanged != null)
			{
				PortChanged(this, e);
			}
		}

		private void clearButton_Click(object sender, EventArgs e)
		{
			// The result is ignored, so PortChanged fires even when the save prompt was cancelled.
			clearButton_Click();
			if (PortChanged != null)
			{
				PortChanged(this, e);
			}
		}

		private void getDistanceButton_Click(object sender, EventArgs e)
		{
			getDistanceButton_Click();
		}

		public event SavePlanVoyageEventHandler SaveNewPlanVoyage;
		private void saveVoyageButton_Click(object sender, EventArgs e)
		{
			this.saveVoyageButton_Click();
		}

		/// <summary>
		/// Left click opens the unit menu just below the label; right click uses the
		/// ContextMenuStrip set in InitializeComponent.
		/// </summary>
		private void timeUnitlabel_Click(object sender, EventArgs e)
		{
			timeUnitMenu.Show(this, new Point(timeUnitlabel.Left, timeUnitlabel.Top + timeUnitlabel.Height));
		}

		private void disUnitlabel_Click(object sender, EventArgs e)
		{
			disUnitMenu.Show(this, new Point(disUnitlabel.Left, disUnitlabel.Top + disUnitlabel.Height));
		}

		/// <summary>
		/// The nM and kM items set LongIdx to 0 and 1; the day and hour items set TimeIdx to 1 and
		/// 0. The labels are then redrawn in the new units.
		/// </summary>
		private void changeUnit(object sender, EventArgs e)
		{
			SystemConfigure conf = SystemConfigure.Instance();
			if (sender == nMToolStripMenuItem)
			{
				conf.LongIdx = 0;
			}
			else if (sender == kMToolStripMenuItem)
			{
				conf.LongIdx = 1;
			}
			else if (sender == dayToolStripMenuItem)
			{
				conf.TimeIdx = 1;
			}
			else if (sender == hourToolStripMenuItem)
			{
				conf.TimeIdx = 0;
			}
			RefreshResult();
		}

		public event EventHandler<PlanVoyageModelEventArgs> PlanVoyageTableHeightChanged;

		private void Model_NodesInserted(object sender, TreeModelEventArgs e)
		{
		}

		private void Model_NodesRemoved(object sender, TreeModelEventArgs e)
		{
		}

		/// <summary>
		/// Enter commits the typed weather through CommonWeather_disp, which parses and clamps it.
		/// </summary>
		private void commonWeatherTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				CommonWeather_disp = commonWeatherTextBox.Text;
			}
		}

		/// <summary>
		/// Leaving the box commits the text the same way Enter does.
		/// </summary>
		private void commonWeatherTextBox_Leave(object sender, EventArgs e)
		{
			CommonWeather_disp = commonWeatherTextBox.Text;
		}

		/// <summary>
		/// Returns false when the named voyage is already active. Otherwise it clears the table,
		/// with the save prompt, and returns whether the clear happened.
		/// </summary>
		public bool PlanVoyage(string name)
		{
			if (Model.VoyageName == name)
			{
				return false;
			}
			return clearButton_Click();
		}

		private void findPortButton_Click(object sender, EventArgs e)
		{
			FindAliasPort();
		}

		/// <summary>
		/// The dialog is a shared instance, so the handler is removed before it is added again to
		/// keep a single subscription across calls.
		/// </summary>
		public void FindAliasPort()
		{
			AliasFindDlg dlg = AliasFindDlg.Instance();
			dlg.InsertPort -= new AliasFindDlgEventHandler(dlg_InsertPort);
			dlg.InsertPort += new AliasFindDlgEventHandler(dlg_InsertPort);
			dlg.Show();
		}
		/// <summary>
		/// Writes the chosen port into the selected row through InsertRow; an empty id does
		/// nothing.
		/// </summary>
		void dlg_InsertPort(object sender, AliasFindDlgEventArgs e)
		{
			if (!string.IsNullOrEmpty(e.PortId))
			{
				this.InsertRow(e.PortId);
			}
		}

		/// <summary>
		/// Converts the model's total distance from SegmentData.OrgUnitLong to the configured unit
		/// and formats it with two decimals. A voyage with an empty name gets a default title in
		/// the dialog.
		/// </summary>
		private void compareButton_Click(object sender, EventArgs e)
		{
			string distance = null;
			string voyageName = null;
			if (Model != null)
			{
				voyageName = Model.VoyageName;
				distance = String.Format("{0:F2}", Utilities.UnitUtil.Convert(SegmentData.OrgUnitLong, Model.ResDistance, Configure.Systems.SystemConfigure.Instance().UnitLong));
			}
			BalticCompareDlg dlg = new BalticCompareDlg
			{
				Distance = distance,
				Voyagename = voyageName == ""? "New PLAN VOYAGE":voyageName
			};
			dlg.setText();
			dlg.ShowDialog();
		}

		/// <summary>
		/// Switches which calculation getDistanceButton_Click runs next.
		/// </summary>
		private void DesignCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (DesignCheckBox.Checked)
			{
				Model.IsDesignMode = true;
			}
			else
			{
				Model.IsDesignMode = false;
			}
		}

		public event EventHandler<PlanVoyageModelEventArgs> ChangeMode;

		/// <summary>
		/// Queues ChangeMode on the UI thread with Control.BeginInvoke, so it can be called from
		/// any thread once the control's handle exists.
		/// </summary>
		public void PlanVoyageChangeModel(object sender, PlanVoyageModelEventArgs e)
		{
			MethodInvoker invoker = null;
			if(ChangeMode != null)
			{
				if(invoker == null)
				{
					invoker = () =>
					{
						ChangeMode(this, e);
					};
				}
				this.BeginInvoke(invoker);
			}
		}

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposes the designer-created components before the base control is disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			ReleaseEvents();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Columns are added in index order and each node control names its column and the row
		/// property it shows. UpdateColumnHeader relies on this order for columns 1 to 8. The table
		/// starts with no model, and the SelectionChanged handler added here is the one BindEvents
		/// removes and adds back.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanVoyageControl));
			TreeColumn treeColumn1 = new TreeColumn();
			TreeColumn treeColumn2 = new TreeColumn();
			TreeColumn treeColumn3 = new TreeColumn();
			TreeColumn treeColumn4 = new TreeColumn();
			TreeColumn treeColumn5 = new TreeColumn();
			TreeColumn treeColumn6 = new TreeColumn();
			TreeColumn treeColumn7 = new TreeColumn();
			TreeColumn treeColumn8 = new TreeColumn();
			TreeColumn treeColumn9 = new TreeColumn();
			this.speedNumericUpDown = new NumericUpDown();
			this.departureDateTimePicker = new DateTimePicker();
			this.departureLabel = new Label();
			this.weatherLabel = new Label();
			this.speedUnitLabel = new Label();
			this.speedLabel = new Label();
			this.saveVoyageButton = new Button();
			this.getDistanceButton = new Button();
			this.clearButton = new Button();
			this.deleteRowButton = new Button();
			this.insertRowButton = new Button();
			this.moveDownButton = new Button();
			this.moveUpButton = new Button();
			this.disUnitlabel = new Label();
			this.disUnitMenu = new ContextMenuStrip(this.components);
			this.nMToolStripMenuItem = new ToolStripMenuItem();
			this.kMToolStripMenuItem = new ToolStripMenuItem();
			this.timeUnitlabel = new Label();
			this.timeUnitMenu = new ContextMenuStrip(this.components);
			this.dayToolStripMenuItem = new ToolStripMenuItem();
			this.hourToolStripMenuItem = new ToolStripMenuItem();
			this.planVoyageTable = new TreeViewAdv();
			this.seq = new NodeTextBox();
			this.port = new NodeComboBox();
			this.distance = new NodeTextBox();
			this.weather = new NodeTextBox();
			this.speed = new NodeTextBox();
			this.seaDays = new NodeTextBox();
			this.portDays = new NodeTextBox();
			this.arrival = new NodeTextBox();
			this.departure = new NodeTextBox();
			this.commonWeatherTextBox = new TextBox();
			this.voyageNameLabel = new Label();
			this.compareButton = new Button();
			this.DesignCheckBox = new CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.speedNumericUpDown)).BeginInit();
			this.disUnitMenu.SuspendLayout();
			this.timeUnitMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// speedNumericUpDown
			// 
			resources.ApplyResources(this.speedNumericUpDown, "speedNumericUpDown");
			this.speedNumericUpDown.DecimalPlaces = 1;
			this.speedNumericUpDown.Increment = new decimal(new int[] { 5, 0, 0, 65536 });
			this.speedNumericUpDown.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
			this.speedNumericUpDown.Name = "speedNumericUpDown";
			this.speedNumericUpDown.Value = new decimal(new int[] { 5, 0, 0, 0 });
			this.speedNumericUpDown.ValueChanged += new EventHandler(this.OnComSpeedChange);
			// 
			// departureDateTimePicker
			// 
			resources.ApplyResources(this.departureDateTimePicker, "departureDateTimePicker");
			this.departureDateTimePicker.Format = DateTimePickerFormat.Custom;
			this.departureDateTimePicker.Name = "departureDateTimePicker";
			this.departureDateTimePicker.ValueChanged += new EventHandler(this.OnComDepartureChange);
			// 
			// departureLabel
			// 
			resources.ApplyResources(this.departureLabel, "departureLabel");
			this.departureLabel.Name = "departureLabel";
			// 
			// weatherLabel
			// 
			resources.ApplyResources(this.weatherLabel, "weatherLabel");
			this.weatherLabel.Name = "weatherLabel";
			// 
			// speedUnitLabel
			// 
			resources.ApplyResources(this.speedUnitLabel, "speedUnitLabel");
			this.speedUnitLabel.Name = "speedUnitLabel";
			// 
			// speedLabel
			// 
			resources.ApplyResources(this.speedLabel, "speedLabel");
			this.speedLabel.Name = "speedLabel";
			// 
			// saveVoyageButton
			// 
			resources.ApplyResources(this.saveVoyageButton, "saveVoyageButton");
			this.saveVoyageButton.BackgroundImage = Properties.Resources.button3;
			this.saveVoyageButton.Name = "saveVoyageButton";
			this.saveVoyageButton.UseVisualStyleBackColor = true;
			this.saveVoyageButton.Click += new EventHandler(this.saveVoyageButton_Click);
			// 
			// getDistanceButton
			// 
			resources.ApplyResources(this.getDistanceButton, "getDistanceButton");
			this.getDistanceButton.BackgroundImage = Properties.Resources.button2;
			this.getDistanceButton.ForeColor = Color.Red;
			this.getDistanceButton.Name = "getDistanceButton";
			this.getDistanceButton.UseVisualStyleBackColor = true;
			this.getDistanceButton.Click += new EventHandler(this.getDistanceButton_Click);
			// 
			// clearButton
			// 
			resources.ApplyResources(this.clearButton, "clearButton");
			this.clearButton.BackgroundImage = Properties.Resources.button1;
			this.clearButton.Name = "clearButton";
			this.clearButton.UseVisualStyleBackColor = true;
			this.clearButton.Click += new EventHandler(this.clearButton_Click);
			// 
			// deleteRowButton
			// 
			resources.ApplyResources(this.deleteRowButton, "deleteRowButton");
			this.deleteRowButton.BackgroundImage = Properties.Resources.button1;
			this.deleteRowButton.Name = "deleteRowButton";
			this.deleteRowButton.UseVisualStyleBackColor = true;
			this.deleteRowButton.Click += new EventHandler(this.deleteRowButton_Click);
			// 
			// insertRowButton
			// 
			resources.ApplyResources(this.insertRowButton, "insertRowButton");
			this.insertRowButton.BackgroundImage = Properties.Resources.button1;
			this.insertRowButton.Name = "insertRowButton";
			this.insertRowButton.UseVisualStyleBackColor = true;
			this.insertRowButton.Click += new EventHandler(this.InsertRow_Click);
			// 
			// moveDownButton
			// 
			resources.ApplyResources(this.moveDownButton, "moveDownButton");
			this.moveDownButton.BackgroundImage = Properties.Resources.button1;
			this.moveDownButton.Name = "moveDownButton";
			this.moveDownButton.UseVisualStyleBackColor = true;
			this.moveDownButton.Click += new EventHandler(this.moveDownButton_Click);
			// 
			// moveUpButton
			// 
			resources.ApplyResources(this.moveUpButton, "moveUpButton");
			this.moveUpButton.BackgroundImage = Properties.Resources.button1;
			this.moveUpButton.Name = "moveUpButton";
			this.moveUpButton.UseVisualStyleBackColor = true;
			this.moveUpButton.Click += new EventHandler(this.moveUpButton_Click);
			// 
			// disUnitlabel
			// 
			resources.ApplyResources(this.disUnitlabel, "disUnitlabel");
			this.disUnitlabel.ContextMenuStrip = this.disUnitMenu;
			this.disUnitlabel.Name = "disUnitlabel";
			// 
			// disUnitMenu
			// 
			this.disUnitMenu.Items.AddRange(new ToolStripItem[] {
			this.nMToolStripMenuItem,
			this.kMToolStripMenuItem});
			this.disUnitMenu.Name = "disUnitMenu";
			this.disUnitMenu.ShowImageMargin = false;
			resources.ApplyResources(this.disUnitMenu, "disUnitMenu");
			// 
			// nMToolStripMenuItem
			// 
			this.nMToolStripMenuItem.Name = "nMToolStripMenuItem";
			resources.ApplyResources(this.nMToolStripMenuItem, "nMToolStripMenuItem");
			this.nMToolStripMenuItem.Click += new EventHandler(this.changeUnit);
			// 
			// kMToolStripMenuItem
			// 
			this.kMToolStripMenuItem.Name = "kMToolStripMenuItem";
			resources.ApplyResources(this.kMToolStripMenuItem, "kMToolStripMenuItem");
			this.kMToolStripMenuItem.Click += new EventHandler(this.changeUnit);
			// 
			// timeUnitlabel
			// 
			resources.ApplyResources(this.timeUnitlabel, "timeUnitlabel");
			this.timeUnitlabel.ContextMenuStrip = this.timeUnitMenu;
			this.timeUnitlabel.Name = "timeUnitlabel";
			// 
			// timeUnitMenu
			// 
			resources.ApplyResources(this.timeUnitMenu, "timeUnitMenu");
			this.timeUnitMenu.Items.AddRange(new ToolStripItem[] {
			this.dayToolStripMenuItem,
			this.hourToolStripMenuItem});
			this.timeUnitMenu.Name = "timeUnitMenu";
			this.timeUnitMenu.ShowImageMargin = false;
			// 
			// dayToolStripMenuItem
			// 
			this.dayToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.dayToolStripMenuItem.Name = "dayToolStripMenuItem";
			resources.ApplyResources(this.dayToolStripMenuItem, "dayToolStripMenuItem");
			this.dayToolStripMenuItem.Click += new EventHandler(this.changeUnit);
			// 
			// hourToolStripMenuItem
			// 
			this.hourToolStripMenuItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.hourToolStripMenuItem.Name = "hourToolStripMenuItem";
			resources.ApplyResources(this.hourToolStripMenuItem, "hourToolStripMenuItem");
			this.hourToolStripMenuItem.Click += new EventHandler(this.changeUnit);
			// 
			// planVoyageTable
			// 
			resources.ApplyResources(this.planVoyageTable, "planVoyageTable");
			this.planVoyageTable.BackColor = SystemColors.Window;
			resources.ApplyResources(treeColumn1, "treeColumn1");
			resources.ApplyResources(treeColumn2, "treeColumn2");
			treeColumn2.TextAlign = HorizontalAlignment.Center;
			resources.ApplyResources(treeColumn3, "treeColumn3");
			treeColumn3.TextAlign = HorizontalAlignment.Center;
			resources.ApplyResources(treeColumn4, "treeColumn4");
			treeColumn4.TextAlign = HorizontalAlignment.Right;
			resources.ApplyResources(treeColumn5, "treeColumn5");
			treeColumn5.TextAlign = HorizontalAlignment.Right;
			resources.ApplyResources(treeColumn6, "treeColumn6");
			treeColumn6.TextAlign = HorizontalAlignment.Right;
			resources.ApplyResources(treeColumn7, "treeColumn7");
			treeColumn7.TextAlign = HorizontalAlignment.Right;
			resources.ApplyResources(treeColumn8, "treeColumn8");
			resources.ApplyResources(treeColumn9, "treeColumn9");
			this.planVoyageTable.Columns.Add(treeColumn1);
			this.planVoyageTable.Columns.Add(treeColumn2);
			this.planVoyageTable.Columns.Add(treeColumn3);
			this.planVoyageTable.Columns.Add(treeColumn4);
			this.planVoyageTable.Columns.Add(treeColumn5);
			this.planVoyageTable.Columns.Add(treeColumn6);
			this.planVoyageTable.Columns.Add(treeColumn7);
			this.planVoyageTable.Columns.Add(treeColumn8);
			this.planVoyageTable.Columns.Add(treeColumn9);
			this.planVoyageTable.Cursor = Cursors.Default;
			this.planVoyageTable.DragDropMarkColor = Color.Black;
			this.planVoyageTable.FillUnEditableWithColor = false;
			this.planVoyageTable.FullRowSelect = true;
			this.planVoyageTable.GridLineColor = SystemColors.ControlDark;
			this.planVoyageTable.Indent = 0;
			this.planVoyageTable.LeftMargin = 0;
			this.planVoyageTable.LineColor = SystemColors.ControlDark;
			this.planVoyageTable.Model = null;
			this.planVoyageTable.Name = "planVoyageTable";
			this.planVoyageTable.NodeControls.Add(this.seq);
			this.planVoyageTable.NodeControls.Add(this.port);
			this.planVoyageTable.NodeControls.Add(this.distance);
			this.planVoyageTable.NodeControls.Add(this.weather);
			this.planVoyageTable.NodeControls.Add(this.speed);
			this.planVoyageTable.NodeControls.Add(this.seaDays);
			this.planVoyageTable.NodeControls.Add(this.portDays);
			this.planVoyageTable.NodeControls.Add(this.arrival);
			this.planVoyageTable.NodeControls.Add(this.departure);
			this.planVoyageTable.SelectedNode = null;
			this.planVoyageTable.ShowGridLines = false;
			this.planVoyageTable.ShowLines = false;
			this.planVoyageTable.ShowPlusMinus = false;
			this.planVoyageTable.UnEditableFillColor = Color.MistyRose;
			this.planVoyageTable.UseColumns = true;
			this.planVoyageTable.SelectionChanged += new EventHandler(this.planVoyageTable_SelectionChanged);
			// 
			// seq
			// 
			this.seq.DataPropertyName = "Seq_disp";
			this.seq.Trimming = StringTrimming.Character;
			// 
			// port
			// 
			this.port.BindingSource = null;
			this.port.Column = 1;
			this.port.DataPropertyName = "Port_disp";
			this.port.DataSource = null;
			this.port.DisplayMember = Properties.Resources.Cities;
			this.port.DropDownStyle = ComboBoxStyle.DropDown;
			this.port.EditEnabled = true;
			this.port.ValueMember = Properties.Resources.Cities;
			// 
			// distance
			// 
			this.distance.Column = 2;
			this.distance.DataPropertyName = "Distance_disp";
			this.distance.TextAlign = HorizontalAlignment.Right;
			// 
			// weather
			// 
			this.weather.Column = 3;
			this.weather.DataPropertyName = "Weather_disp";
			this.weather.EditEnabled = true;
			this.weather.TextAlign = HorizontalAlignment.Right;
			// 
			// speed
			// 
			this.speed.Column = 4;
			this.speed.DataPropertyName = "Speed_disp";
			this.speed.EditEnabled = true;
			this.speed.TextAlign = HorizontalAlignment.Right;
			// 
			// seaDays
			// 
			this.seaDays.Column = 5;
			this.seaDays.DataPropertyName = "SeaDays_disp";
			this.seaDays.TextAlign = HorizontalAlignment.Right;
			// 
			// portDays
			// 
			this.portDays.Column = 6;
			this.portDays.DataPropertyName = "PortDays_disp";
			this.portDays.EditEnabled = true;
			this.portDays.TextAlign = HorizontalAlignment.Right;
			// 
			// arrival
			// 
			this.arrival.Column = 7;
			this.arrival.DataPropertyName = "Arrival_disp";
			// 
			// departure
			// 
			this.departure.Column = 8;
			this.departure.DataPropertyName = "Departure_disp";
			// 
			// commonWeatherTextBox
			// 
			resources.ApplyResources(this.commonWeatherTextBox, "commonWeatherTextBox");
			this.commonWeatherTextBox.Name = "commonWeatherTextBox";
			this.commonWeatherTextBox.Leave += new EventHandler(this.commonWeatherTextBox_Leave);
			this.commonWeatherTextBox.KeyPress += new KeyPressEventHandler(this.commonWeatherTextBox_KeyPress);
			// 
			// voyageNameLabel
			// 
			resources.ApplyResources(this.voyageNameLabel, "voyageNameLabel");
			this.voyageNameLabel.Name = "voyageNameLabel";
			// 
			// compareButton
			// 
			resources.ApplyResources(this.compareButton, "compareButton");
			this.compareButton.BackgroundImage = Properties.Resources.button1;
			this.compareButton.Name = "compareButton";
			this.compareButton.UseVisualStyleBackColor = true;
			this.compareButton.Click += new EventHandler(this.compareButton_Click);
			// 
			// DesignCheckBox
			// 
			resources.ApplyResources(this.DesignCheckBox, "DesignCheckBox");
			this.DesignCheckBox.Name = "DesignCheckBox";
			this.DesignCheckBox.UseVisualStyleBackColor = true;
			this.DesignCheckBox.CheckedChanged += new EventHandler(this.DesignCheckBox_CheckedChanged);
			// 
			// PlanVoyageControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.commonWeatherTextBox);
			this.Controls.Add(this.saveVoyageButton);
			this.Controls.Add(this.DesignCheckBox);
			this.Controls.Add(this.compareButton);
			this.Controls.Add(this.planVoyageTable);
			this.Controls.Add(this.getDistanceButton);
			this.Controls.Add(this.voyageNameLabel);
			this.Controls.Add(this.timeUnitlabel);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.deleteRowButton);
			this.Controls.Add(this.disUnitlabel);
			this.Controls.Add(this.insertRowButton);
			this.Controls.Add(this.moveDownButton);
			this.Controls.Add(this.moveUpButton);
			this.Controls.Add(this.speedNumericUpDown);
			this.Controls.Add(this.departureDateTimePicker);
			this.Controls.Add(this.departureLabel);
			this.Controls.Add(this.weatherLabel);
			this.Controls.Add(this.speedUnitLabel);
			this.Controls.Add(this.speedLabel);
			this.Name = "PlanVoyageControl";
			((System.ComponentModel.ISupportInitialize)(this.speedNumericUpDown)).EndInit();
			this.disUnitMenu.ResumeLayout(false);
			this.timeUnitMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private NumericUpDown speedNumericUpDown;
		private DateTimePicker departureDateTimePicker;
		private Label departureLabel;
		private Label weatherLabel;
		private Label speedUnitLabel;
		private Label speedLabel;
		private Button saveVoyageButton;
		private Button getDistanceButton;
		private Button clearButton;
		private Button deleteRowButton;
		private Button insertRowButton;
		private Button moveDownButton;
		private Button moveUpButton;
		/// <summary>
		/// The grid itself; its node tags are BaseRow instances, either PortRow or ResultRow.
		/// </summary>
		private TreeViewAdv planVoyageTable;
		private NodeTextBox seq;
		/// <summary>
		/// Combo editor in column 1; portComboBox_TextChanged refills its items as the user types.
		/// </summary>
		private NodeComboBox port;
		private NodeTextBox distance;
		private NodeTextBox weather;
		private NodeTextBox speed;
		private NodeTextBox seaDays;
		private NodeTextBox portDays;
		private NodeTextBox arrival;
		private NodeTextBox departure;
		/// <summary>
		/// Shows the total distance with its unit; clicking it opens disUnitMenu.
		/// </summary>
		private Label disUnitlabel;
		private Label timeUnitlabel;
		private ContextMenuStrip disUnitMenu;
		private ToolStripMenuItem nMToolStripMenuItem;
		private ToolStripMenuItem kMToolStripMenuItem;
		private ContextMenuStrip timeUnitMenu;
		private ToolStripMenuItem dayToolStripMenuItem;
		private ToolStripMenuItem hourToolStripMenuItem;
		/// <summary>
		/// Common weather input; its text is applied only on Enter or when focus leaves the box.
		/// </summary>
		private TextBox commonWeatherTextBox;
		private Label voyageNameLabel;
		private Button compareButton;
		private CheckBox DesignCheckBox;

		#endregion
	}

}

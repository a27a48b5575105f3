/*
 * Builds the main window and joins its parts: the workspace tree sits in the left split, and the
 * map sits above a tab control holding the plan grid, the voyage table and the Baltic compare. The
 * constructor lays out controls and menus, then loads the ports, aliases, workspaces and map.
 * After that it subscribes each control's events so that a change in one reaches the others. Plan
 * grid edits redraw the plan route on the map, and in design mode they also reshape the shared
 * DesignVoyageModel.CurrLine through deferred calls. Checking a voyage in the tree reads its file
 * into the map and the voyage table. The SystemConfigure singleton carries the login flag and the
 * layer settings between handlers. Closing saves state and is cancelled when the plan refuses to
 * save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Aga.Controls.Tree;
using SharpMap.Geometries;
using TeldeNix.Utilities;
using TeldeNix.Utilities.Encrypt;
using TeldeNix.VoyageDistance.Check.Systems;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Configure.Workspace;
using TeldeNix.VoyageDistance.Controls;
using TeldeNix.VoyageDistance.Controls.Update;
using TeldeNix.VoyageDistance.Email;
using TeldeNix.VoyageDistance.Gis;
using TeldeNix.VoyageDistance.login;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.WebService;

namespace TeldeNix.VoyageDistance
{
    /// <summary>
    /// The main window: the workspace tree on the left, the map in the centre, the plan grid, the
    /// voyage table and the Baltic compare at the bottom, joined to each other here.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// The shared configuration singleton. It holds the login flag, the layer switches stored
        /// as "1" or "0" strings, the length and time units and the proxy settings, and handlers
        /// across the form read and write it.
        /// </summary>
        private SystemConfigure sysConf = SystemConfigure.Instance();
        private WorkspaceListView ws = new WorkspaceListView();
        private MapControl map = new MapControl();
        private PlanVoyageControl plan = new PlanVoyageControl();
        private VoyageInfoControl info = new VoyageInfoControl();
        private BalticCompareControl baltic = new BalticCompareControl();
        private SplitContainer leftSplit = new SplitContainer();
        private SplitContainer centreSplit = new SplitContainer();
        private TabControl bottomTabs = new TabControl();
        private MenuStrip menuStrip = new MenuStrip();
        private ToolStrip toolStrip = new ToolStrip();
        private StatusStrip statusStrip = new StatusStrip();
        private ToolStripStatusLabel statusLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel warnLabel = new ToolStripStatusLabel();
        /// <summary>
        /// Kept as fields because UpdateLoginItems toggles the first two and ShowLayers sets the
        /// Checked state of the last two; menu clicks never check an item themselves.
        /// </summary>
        private ToolStripMenuItem loginItem, logoutItem, graticuleItem, portsItem;
        /// <summary>
        /// Checked by hand because the ruler is a toggle; UpdateToolButtons also re-syncs it from
        /// the map's active tool.
        /// </summary>
        private ToolStripButton rulerButton;
        /// <summary>
        /// Maps each map tool to its toolbar button so that UpdateToolButtons can check the one for
        /// the active tool; Pan is registered under Tools.None.
        /// </summary>
        private Dictionary<SharpMap.Forms.MapImage.Tools, ToolStripButton> toolButtons = new Dictionary<SharpMap.Forms.MapImage.Tools, ToolStripButton>();

        /// <summary>
        /// The order matters: LoadConfigures calls ShowLayers, which sets graticuleItem and
        /// portsItem, and JoinControls calls UpdateLoginItems, which needs loginItem, so the menus
        /// must be built first.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            LoadConfigures();
            JoinControls();
        }

        public WorkspaceListView Workspace { get { return ws; } }
        public MapControl Map { get { return map; } }
        public PlanVoyageControl Plan { get { return plan; } }
        public VoyageInfoControl Info { get { return info; } }
        public BalticCompareControl Baltic { get { return baltic; } }
        /// <summary>
        /// The text of the last message put on the status bar by ShowMessage.
        /// </summary>
        public string Status { get { return statusLabel.Text; } }

        #region layout
        /// <summary>
        /// Controls are added fill-first and status-strip-last, and docking runs from the last
        /// added, so the status strip takes the bottom, the menu and tool strips stack at the top
        /// and the splits fill the rest. The splitter distances are set after ResumeLayout(true),
        /// once the splits have their docked sizes. The bottom panel is sized to PLANVOYAGE_HEIGHT
        /// plus the tab header. For example, with a 600-pixel centre split, a 25-pixel header and a
        /// 200 constant, the distance is 375. Math.Max keeps it at 0 in a window too small for
        /// that.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Text = sysConf.ResConf.GetString(Constants.S_VoyageDistance);
            Icon = Properties.Resources.cp;
            ClientSize = new Size(1100, 760);
            StartPosition = FormStartPosition.CenterScreen;

            leftSplit.Dock = DockStyle.Fill;
            leftSplit.FixedPanel = FixedPanel.Panel1;
            ws.Dock = DockStyle.Fill;
            leftSplit.Panel1.Controls.Add(ws);

            centreSplit.Dock = DockStyle.Fill;
            centreSplit.Orientation = Orientation.Horizontal;
            centreSplit.FixedPanel = FixedPanel.Panel2;
            map.Dock = DockStyle.Fill;
            centreSplit.Panel1.Controls.Add(map);
            bottomTabs.Dock = DockStyle.Fill;
            AddTab(plan, "Plan");
            AddTab(info, "Voyage");
            AddTab(baltic, "Baltic");
            centreSplit.Panel2.Controls.Add(bottomTabs);
            leftSplit.Panel2.Controls.Add(centreSplit);

            statusStrip.Items.Add(statusLabel);
            statusStrip.Items.Add(warnLabel);
            statusLabel.Spring = true;
            statusLabel.TextAlign = ContentAlignment.MiddleLeft;
            warnLabel.Image = Properties.Resources.warn;
            warnLabel.Click += delegate { ShowWarnings(); };

            BuildMenus();
            Controls.Add(leftSplit);
            Controls.Add(toolStrip);
            Controls.Add(menuStrip);
            Controls.Add(statusStrip);
            MainMenuStrip = menuStrip;
            ResumeLayout(true);
            leftSplit.SplitterDistance = Constants.WORKSPACE_WIDTH;
            centreSplit.SplitterDistance = Math.Max(0, centreSplit.Height - Constants.PLANVOYAGE_HEIGHT
                - (bottomTabs.Height - bottomTabs.DisplayRectangle.Height));
        }

        /// <summary>
        /// Each control fills its own page, and the order of calls is the order of the tabs.
        /// </summary>
        private void AddTab(Control control, string text)
        {
            TabPage page = new TabPage(text);
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            bottomTabs.TabPages.Add(page);
        }

        /// <summary>
        /// Returns the new item so that callers can keep the ones whose Checked or Enabled state
        /// changes later.
        /// </summary>
        private ToolStripMenuItem Item(ToolStripMenuItem menu, string text, Image image, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, image, click);
            menu.DropDownItems.Add(item);
            return item;
        }

        private ToolStripButton Button(string text, Image image, EventHandler click)
        {
            ToolStripButton button = new ToolStripButton(text, image, click);
            toolStrip.Items.Add(button);
            return button;
        }

        /// <summary>
        /// Registers the button under its map tool; a second button for the same tool would replace
        /// the first in the lookup.
        /// </summary>
        private ToolStripButton ToolButton(string text, Image image, SharpMap.Forms.MapImage.Tools tool, MethodInvoker click)
        {
            ToolStripButton button = Button(text, image, delegate { click(); });
            toolButtons[tool] = button;
            return button;
        }

        /// <summary>
        /// The menu entries and toolbar buttons call the same methods on the tree, the plan grid
        /// and the map. Entries that reorder or clear the plan grid also call FollowPlanPorts so
        /// that the design line follows the new port order.
        /// </summary>
        private void BuildMenus()
        {
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            Item(file, "Switch workspace...", Properties.Resources.icnOpen.ToBitmap(), delegate { ws.SwitchWorkspace(); });
            Item(file, "New voyage...", null, delegate { ws.NewVoyage(); });
            Item(file, "New category", null, delegate { ws.NewCategory(); });
            Item(file, "Import voyage...", null, delegate { ws.Import(); });
            Item(file, "Save workspace", Properties.Resources.icnSaveAll.ToBitmap(), delegate { ws.Save(); });
            file.DropDownItems.Add(new ToolStripSeparator());
            Item(file, "Rename", null, delegate { ws.Rename(); });
            Item(file, "Duplicate", null, delegate { ws.Duplicate(); });
            Item(file, "Remove from workspace", null, delegate { ws.RemoveOut(false); });
            Item(file, "Delete", Properties.Resources.icnDelete.ToBitmap(), delegate { ws.Delete(); });
            file.DropDownItems.Add(new ToolStripSeparator());
            Item(file, "Export to JPG...", null, delegate { ws.ExportJpg(); });
            Item(file, "Export to CSV...", null, delegate { ws.ExportCsv(); });
            Item(file, "Page setup...", null, delegate { VoyageDocument.Instance().PageSetup(); });
            Item(file, "Print preview...", null, delegate { ws.OnVoyagePrintPrivew(); });
            Item(file, "Print...", Properties.Resources.icnPrint.ToBitmap(), delegate { ws.OnVoyagePrint(); });
            Item(file, "Send by e-mail...", Properties.Resources.Envelop, delegate { ws.OnVoyageSendEMail(); });
            file.DropDownItems.Add(new ToolStripSeparator());
            Item(file, "Exit", Properties.Resources.icnExit.ToBitmap(), delegate { Close(); });

            ToolStripMenuItem voyage = new ToolStripMenuItem("&Voyage");
            Item(voyage, "Get distance", Properties.Resources.icnCalculate.ToBitmap(), delegate { plan.getDistanceButton_Click(); });
            Item(voyage, "Save planned voyage...", Properties.Resources.icnSave.ToBitmap(), delegate { plan.saveVoyageButton_Click(); });
            Item(voyage, "Insert row", null, delegate { plan.InsertRow_Click(); });
            Item(voyage, "Delete row", null, delegate { plan.deleteRowButton_Click(); });
            Item(voyage, "Move up", null, delegate { plan.moveUpButton_Click(); FollowPlanPorts(); });
            Item(voyage, "Move down", null, delegate { plan.moveDownButton_Click(); FollowPlanPorts(); });
            Item(voyage, "Clear", null, delegate { plan.clearButton_Click(); FollowPlanPorts(); });
            Item(voyage, "Find port by alias...", Properties.Resources.icnQuestion.ToBitmap(), delegate { plan.FindAliasPort(); });

            ToolStripMenuItem mapMenu = new ToolStripMenuItem("&Map");
            Item(mapMenu, "Zoom in", Properties.Resources.icnZoomin.ToBitmap(), delegate { map.zoomIn_Click(); });
            Item(mapMenu, "Zoom out", Properties.Resources.icnZoomout.ToBitmap(), delegate { map.zoomOut_Click(); });
            Item(mapMenu, "Pan", null, delegate { map.move_Click(); });
            Item(mapMenu, "Select", Properties.Resources.icnRoutepoint.ToBitmap(), delegate { map.selectPoint_Click(); });
            Item(mapMenu, "Zoom to extents", Properties.Resources.icnGrid.ToBitmap(), delegate { map.zoomToExtend_Click(); });
            Item(mapMenu, "Centre", null, delegate { map.zoomWindow_Click(); });
            // From the menu the ruler is always switched on, while the toolbar button below
            // toggles it.
            Item(mapMenu, "Ruler", null, delegate { rulerButton.Checked = true; map.ruler_Click(true); });
            mapMenu.DropDownItems.Add(new ToolStripSeparator());
            // The lambda reads portsItem, which is assigned on the next line; it runs only on a
            // click, after both fields are set. Each layer item passes its own flipped state and
            // the other's current state, so ShowLayers rewrites both.
            graticuleItem = Item(mapMenu, "Graticule", null, delegate { ShowLayers(!graticuleItem.Checked, portsItem.Checked); });
            portsItem = Item(mapMenu, "Ports", null, delegate { ShowLayers(graticuleItem.Checked, !portsItem.Checked); });
            mapMenu.DropDownItems.Add(new ToolStripSeparator());
            Item(mapMenu, "Colours 1", Properties.Resources.blue, delegate { map.ChangeBackMapConf("case1"); });
            Item(mapMenu, "Colours 2", Properties.Resources.green, delegate { map.ChangeBackMapConf("case2"); });
            Item(mapMenu, "Colours 3", Properties.Resources.gray, delegate { map.ChangeBackMapConf("case3"); });

            ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
            // Login and logout texts come from the resource configuration instead of fixed
            // strings; their Enabled state follows sysConf.IsLogin.
            loginItem = Item(tools, sysConf.ResConf.GetString(Constants.S_Login), null, delegate { Login(); });
            logoutItem = Item(tools, sysConf.ResConf.GetString(Constants.S_Logout), null, delegate { Logout(); });
            Item(tools, "Messages...", Properties.Resources.icnInfomation.ToBitmap(), delegate { ShowWarnings(); });
            Item(tools, "Check for update...", null, delegate { LiveUpdateDlg.Instance().CheckUpdate(false); });
            // The numbers select the Options tab shown first; ShowOptions later treats ModifyIndex
            // 2 as the proxy settings.
            Item(tools, "Options...", null, delegate { ShowOptions(0); });
            Item(tools, "Language...", Properties.Resources.icnTransalation.ToBitmap(), delegate { ShowOptions(1); });
            Item(tools, "Proxy...", null, delegate { ShowOptions(2); });

            ToolStripMenuItem help = new ToolStripMenuItem("&Help");
            Item(help, "Home page", null, delegate { WWWService.GoHomePage(); });
            Item(help, "Register", null, delegate { WWWService.GoRegisterPage(); });
            Item(help, "FAQ", null, delegate { WWWService.GoFaqPage(); });
            Item(help, "Download", null, delegate { WWWService.GoDownLoad(); });
            Item(help, "Apply for advertising", null, delegate { WWWService.GoApplyForAdv(); });
            Item(help, "Feedback...", Properties.Resources.Envelop, delegate { SendMail(WWWService.SupportEmail, "FeedBack", "", ""); });
            help.DropDownItems.Add(new ToolStripSeparator());
            Item(help, "About...", Properties.Resources.icnAbout.ToBitmap(), delegate { ShowAbout(); });

            menuStrip.Items.AddRange(new ToolStripItem[] { file, voyage, mapMenu, tools, help });

            Button("Save workspace", Properties.Resources.icnSaveAll.ToBitmap(), delegate { ws.Save(); });
            Button("Print", Properties.Resources.icnPrint.ToBitmap(), delegate { ws.OnVoyagePrint(); });
            toolStrip.Items.Add(new ToolStripSeparator());
            // The map's click methods are passed straight in as MethodInvoker callbacks, so the
            // button and the map tool stay paired in toolButtons.
            ToolButton("Zoom in", Properties.Resources.icnZoomin.ToBitmap(), SharpMap.Forms.MapImage.Tools.ZoomIn, map.zoomIn_Click);
            ToolButton("Zoom out", Properties.Resources.icnZoomout.ToBitmap(), SharpMap.Forms.MapImage.Tools.ZoomOut, map.zoomOut_Click);
            // Pan is keyed to Tools.None, so this button shows checked whenever the map has no
            // active tool, including after design mode is left.
            ToolButton("Pan", Properties.Resources.icnPartZoomin.ToBitmap(), SharpMap.Forms.MapImage.Tools.None, map.move_Click);
            ToolButton("Select", Properties.Resources.icnRoutepoint.ToBitmap(), SharpMap.Forms.MapImage.Tools.SelectPoint, map.selectPoint_Click);
            ToolButton("Centre", Properties.Resources.icnPartZoomout.ToBitmap(), SharpMap.Forms.MapImage.Tools.Center, map.zoomWindow_Click);
            Button("Zoom to extents", Properties.Resources.icnGrid.ToBitmap(), delegate { map.zoomToExtend_Click(); });
            // Toggles the button's own check first, then passes the new state to the map, so a
            // second click turns the ruler off.
            rulerButton = Button("Ruler", Properties.Resources.icnCut.ToBitmap(), delegate { rulerButton.Checked = !rulerButton.Checked; map.ruler_Click(rulerButton.Checked); });
            toolStrip.Items.Add(new ToolStripSeparator());
            Button("Get distance", Properties.Resources.icnCalculate.ToBitmap(), delegate { plan.getDistanceButton_Click(); });
            Button("Find port by alias", Properties.Resources.icnQuestion.ToBitmap(), delegate { plan.FindAliasPort(); });
            Button("About", Properties.Resources.icnAbout.ToBitmap(), delegate { ShowAbout(); });
        }
        #endregion

        #region start
        /// <summary>
        /// Loads the ports, the aliases, the workspaces and the Baltic workspace, then the map.
        /// </summary>
        private void LoadConfigures()
        {
            // Ports and aliases load before the workspaces, and the plan and Baltic controls are
            // initialised only after all three files are read.
            PortConfigure.Instance().LoadConfigure(Constants.PORTSFILE_PATH);
            PortAliasConfigure.Instance().LoadConfigure(Constants.PORTALIASFILE_PATH);
            WorkspacesConfigure workspaces = WorkspacesConfigure.Instance();
            workspaces.LoadConfigure(sysConf.WorkspacesFile);
            workspaces.GetBalticWorkspace();
            plan.Init();
            baltic.Init();
            // "case1" is the same colour key used by the first Colours menu entry; the saved layer
            // switches are applied only when the map reports it initialised.
            if (map.Init("case1"))
            {
                // Both switches are stored as strings, and only the exact value "1" turns a layer
                // on.
                ShowLayers(sysConf.DisGraticule == "1", sysConf.DisPort == "1");
            }
            if (workspaces.GetDefaultWorkspace() != null)
            {
                // The tree is given its model only when a default workspace exists; otherwise
                // OnShown finds an empty workspace path and asks for one.
                ws.SetModel();
            }
            // Hands the form to the update dialog so that it can call back into this window.
            LiveUpdateDlg.Instance().Parent1 = this;
        }

        /// <summary>
        /// Runs once the window is visible, so the workspace, login and update dialogs have a shown
        /// owner. Auto-login needs the "1" flag and both stored credentials non-empty. The update
        /// check here passes true, while the Tools menu passes false.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (ws.CurrWorkSpacePath == null || ws.CurrWorkSpacePath == "")
            {
                ws.SwitchWorkspace();
            }
            ShowMessage(MessageManager.Instance().LastInfoMessage);
            // Only a ResultMessage result is posted; a null or other result posts nothing.
            ResultMessage check = SystemCheck.Instance().Check() as ResultMessage;
            if (check != null)
            {
                MessageManager.Instance().PostMessage(check);
            }
            if (sysConf.Autologin == "1" && sysConf.Name != "" && sysConf.Pwd != "")
            {
                AutoLogin();
            }
            LiveUpdateDlg.Instance().CheckUpdate(true);
        }
        #endregion

        #region joins
        private void JoinControls()
        {
            // The singletons outlive this window: a closed one takes no more of their events.
            MessageManager.Instance().MessageChanged += delegate(MessageEventArgs e) { if (!IsDisposed) ShowMessage(e.ResMsg); };
            // A timed-out session clears the login flag, updates the menu and immediately reopens
            // the login dialog.
            WSRequestProxy.Instance().SessionTimeOut += delegate { if (!IsDisposed) { sysConf.IsLogin = false; UpdateLoginItems(); Login(); } };
            UpdateLoginItems();

            // the plan grid
            plan.GetAuthoriation += delegate { return sysConf.IsLogin || Login(); };
            // This event may arrive off the UI thread, so the map call is marshalled, and
            // FollowPlanPorts defers its own work with BeginInvoke.
            plan.SetPort += delegate(object sender, PlanVoyageModelEventArgs e)
            {
                OnUiThread(delegate { map.PlanVoyageAddPort(e.Port.X, e.Port.Y, e.Port.Id, e.Port.Name); });
                FollowPlanPorts();
            };
            plan.RemovePort += delegate(object sender, PlanVoyageModelEventArgs e) { map.PlanVoyageRemovePort(e.Port.Id); FollowPlanPorts(); };
            plan.PortChanged += delegate { FollowPlanPorts(); };
            // A null voyage removes only the route line and keeps the plan ports on the map.
            plan.NewPlanVoyage += delegate(object sender, PlanVoyageModelEventArgs e) { DrawPlanVoyage(e.Voyage); };
            plan.ClearVoyage += delegate { map.PlanVoyageClear(); };
            plan.RemoveVoyageLine += delegate { map.PlanVoyageRemoveVoyageLine(); };
            plan.SelectedPortChange += delegate(string id) { OnUiThread(delegate { map.PlanVoyageLocatePort(id); }); };
            plan.GetCategories += delegate { return ws.GetCategories(); };
            // The result of creating the voyage in the tree is handed back to the plan grid as its
            // answer.
            plan.SaveNewPlanVoyage += delegate(object sender, PlanVoyageModelEventArgs e) { return ws.CreateVoyage(e.VoyageName, e.CategoryName); };
            plan.SavedPlanVoyage += delegate(object sender, PlanVoyageModelEventArgs e) { ws.UpdateStateIcon(e.VoyageName); return true; };
            plan.ChangeMode += plan_ChangeMode;
            // When a routing point is replaced on the map, the plan model swaps the old id for the
            // new one.
            map.PlanVoyageChangeRPoint += delegate(string oldId, string newId) { plan.Model.ChangeRPoint(oldId, newId); };
            // Querying an object on the map inserts its id as a plan row; the click location is
            // not used.
            map.QueriedObject += delegate(System.Drawing.Point location, string id) { plan.InsertRow(id); };

            // design mode
            DesignVoyageToolKits kits = DesignVoyageKitsForm.CurrToolForm().DesignToolKits;
            // The steps map to MoveDesignPoint's codes: -1 moves up, 1 moves down and 0 deletes.
            kits.UpButtonClick += delegate { if (!IsDisposed) MoveDesignPoint(-1); };
            kits.DownButtonClick += delegate { if (!IsDisposed) MoveDesignPoint(1); };
            kits.DelButtonClick += delegate { if (!IsDisposed) MoveDesignPoint(0); };
            kits.ClearButtonClick += delegate { if (!IsDisposed) { DesignVoyageModel.CurrLine.ResetPortPoint(); DrawDesignVoyage(); } };
            // Both a selected point and a mouse-down while the DesignVoyage tool is active lead to
            // AddDesignPoint, which itself ignores both outside design mode.
            map.SelectPoint += AddDesignPoint;
            map.MapMouseDown += delegate(SharpMap.Geometries.Point p)
            {
                if (map.MapImage.ActiveTool == SharpMap.Forms.MapImage.Tools.DesignVoyage)
                    AddDesignPoint(p);
            };

            // the workspace tree
            ws.RenderVoyage += ws_RenderVoyage;
            // Switching workspace removes all voyages from the map and empties the voyage table.
            ws.WorkSpaceChanged += delegate { map.CommonVoyageClear(); info.Model = null; };
            ws.RemoveVoyage += delegate(WorkspaceEventArgs e) { map.CommonVoyageRemove(e.WorkspaceBaseNode.Id); info.ClearVoyage(e.WorkspaceBaseNode.Id); };
            ws.VoyageNameChange += delegate(WorkspaceEventArgs e)
            {
                plan.ActiveVoyageNameChange(e.Name, e.WorkspaceBaseNode.Name);
                info.ActiveVoyageNameChange(e.Name, e.WorkspaceBaseNode.Name);
            };
            ws.ExportVoyageToJpg += delegate(WorkspaceEventArgs e) { ExportVoyage(e, true); };
            ws.ExportVoyageToCsv += delegate(WorkspaceEventArgs e) { ExportVoyage(e, false); };
            ws.VoyagePrint += delegate(WorkspaceEventArgs e) { PrintVoyage(e, false); };
            ws.VoyagePrintPrivew += delegate(WorkspaceEventArgs e) { PrintVoyage(e, true); };
            ws.VoyageSendEMail += ws_VoyageSendEMail;
            // When the map hides a voyage, the tree unchecks it and the table drops it; "" is the
            // hidden result.
            map.RenderVoyage += delegate(string id, bool toShow)
            {
                ws.VoyageHideInMap(id);
                info.ClearVoyage(id);
                return "";
            };
            // Showing a voyage selected on the map in the table always reports success.
            map.ChangeModel += delegate(VoyageInfoModel m) { info.Model = m; return true; };

            // map tools
            map.ToolChanged += delegate { UpdateToolButtons(); };
            // Leaving the measurement switches the ruler off on the map.
            map.ExistMeassure += delegate { map.ruler_Click(false); };
            // Each resize tells the map whether the window is minimised.
            Resize += delegate { map.ShowInTasker(WindowState == FormWindowState.Minimized); };

            // the Baltic compare
            baltic.BalticShow += delegate(BalitcInfoModel m)
            {
                // The Baltic model may arrive off the UI thread; null clears the Baltic layer.
                OnUiThread(delegate
                {
                    if (m == null)
                        map.BalticVoyageClear();
                    else
                        map.BalticVoyageAdd(m);
                });
            };
        }

        /// <summary>
        /// Off the UI thread, BeginInvoke queues the action without waiting, so it runs after the
        /// caller returns; on the UI thread it runs at once.
        /// </summary>
        private void OnUiThread(MethodInvoker action)
        {
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }
        #endregion

        #region plan and design
        /// <summary>
        /// Flattens the legs into three arrays for the map: each leg's point becomes a port, its
        /// routing point arrays are appended, and every route's point string is parsed and appended
        /// in order. For example, two legs with one three-point route each give 6 points and 2
        /// ports.
        /// </summary>
        private void DrawPlanVoyage(Controls.Voyage voyage)
        {
            // A null voyage is the fetched route dropped (ports moved, routing point changed).
            if (voyage == null)
            {
                map.PlanVoyageRemoveVoyageLine();
                return;
            }
            List<CustPoint> points = new List<CustPoint>();
            List<CustPoint> ports = new List<CustPoint>();
            List<RPointArray> rpas = new List<RPointArray>();
            foreach (Leg leg in voyage)
            {
                ports.Add(leg.Point);
                rpas.AddRange(leg.RPoints);
                foreach (Route route in leg.Routes)
                {
                    // Points are split by the point separator and then by the x/y separator; each
                    // point gets an empty name.
                    foreach (PointF p in PointUtil.Parse(route.Points, Constants.CHAR_POINT_SEQ, Constants.CHAR_XY_SEQ))
                        points.Add(new CustPoint(p.X, p.Y, ""));
                }
            }
            map.PlanVoyageDraw(points.ToArray(), ports.ToArray(), rpas.ToArray());
        }

        private void plan_ChangeMode(object sender, PlanVoyageModelEventArgs e)
        {
            DesignVoyageKitsForm kitsForm = DesignVoyageKitsForm.CurrToolForm();
            // The design layer is cleared on entering and on leaving design mode alike.
            map.DesignVoyageClear();
            // The distance fetched in the other mode is not this mode's: Get distance asks again.
            plan.Model.HasGetDistance = false;
            if (e.IsDesignMode)
            {
                // Each entry into design mode starts a fresh line from the plan's ports, dropping
                // points drawn earlier.
                DesignVoyageModel.CurrLine = new LineData(e.IPortList);
                kitsForm.Show(this);
                map.ChangeTool(SharpMap.Forms.MapImage.Tools.DesignVoyage);
                DrawDesignVoyage();
            }
            else
            {
                kitsForm.Hide();
                map.ChangeTool(SharpMap.Forms.MapImage.Tools.None);
            }
        }

        /// <summary>
        /// Appends the map point to the design line and redraws; it does nothing outside design
        /// mode or without a line.
        /// </summary>
        private void AddDesignPoint(SharpMap.Geometries.Point p)
        {
            if (!plan.IsDesignMode || DesignVoyageModel.CurrLine == null)
                return;
            DesignVoyageModel.CurrLine.AppendPortPoint(p.X, p.Y);
            DrawDesignVoyage();
        }

        /// <summary>
        /// In design mode the design line follows the plan's ports once the grid's change is done.
        /// </summary>
        private void FollowPlanPorts()
        {
            // BeginInvoke defers the work until the grid's change has finished. The mode and the
            // line are checked again inside because either may change before the queued call runs.
            // The plan's port ids are joined with "|" and compared with line.PortIdSet; for ports
            // A, B, C that gives "A|B|C", and an equal set leaves the drawn line and its fetched
            // distance alone.
            if (plan.IsDesignMode && IsHandleCreated)
                BeginInvoke(new MethodInvoker(delegate
                {
                    LineData line = DesignVoyageModel.CurrLine;
                    if (!plan.IsDesignMode || line == null)
                        return;
                    plan.Model.RefreshPortList();
                    if (string.Join("|", plan.Model.PortList.ConvertAll(delegate(Port p) { return p.Id; }).ToArray()) == line.PortIdSet)
                        return;
                    line.ResetPortList(plan.Model.PortList);
                    DrawDesignVoyage();
                }));
        }

        /// <summary>
        /// Moves the point selected in the tool kit up (-1) or down (1), or deletes it (0).
        /// </summary>
        private void MoveDesignPoint(int step)
        {
            // Acts on the point selected in the tool kit list; no line or no selection means
            // nothing happens.
            ListBox list = DesignVoyageKitsForm.CurrToolForm().DesignToolKits.PortlistBox;
            LineData line = DesignVoyageModel.CurrLine;
            if (line == null || list.SelectedIndex < 0)
                return;
            // Cleared first so that IsModified afterwards reflects only this move or delete.
            line.IsModified = false;
            // Each branch returns the index the selection should move to.
            int index = step < 0 ? line.MovePortPointUp(list.SelectedIndex)
                : step > 0 ? line.MovePortPointDown(list.SelectedIndex)
                : line.DeletePortPoint(list.SelectedIndex);
            // a refused move or delete (a port, an end) leaves the line unmodified: the route and
            // the distance fetched for it stay
            if (!line.IsModified)
                return;
            DrawDesignVoyage();
            // Keeps the selection inside the list; for example, a returned index of 3 with two
            // items left selects index 1.
            list.SelectedIndex = Math.Min(index, list.Items.Count - 1);
        }

        /// <summary>
        /// The tool kit list is emptied even when there is no line, then refilled from the line's
        /// point ids.
        /// </summary>
        private void DrawDesignVoyage()
        {
            LineData line = DesignVoyageModel.CurrLine;
            ListBox list = DesignVoyageKitsForm.CurrToolForm().DesignToolKits.PortlistBox;
            list.Items.Clear();
            if (line == null)
                return;
            list.Items.AddRange(line.PortPointIds.ToArray());
            // The drawn route changed: Get distance asks for it again.
            plan.Model.HasGetDistance = false;
            // Ports come first and the drawn points follow them in one array.
            List<CustPoint> ports = new List<CustPoint>(line.PortList.ToArray());
            // The design layer has no routing point layer: the drawn points show with the ports.
            ports.AddRange(line.PortPoints);
            map.DesignVoyageDraw(line.Points.ToArray(), ports.ToArray(), null);
        }
        #endregion

        #region workspace
        /// <summary>
        /// When hiding, text is the voyage id: it is removed from the map and the table, and "" is
        /// returned. When showing, text is a file name in the workspace. An existing empty file
        /// goes to the plan grid as a new plan and returns "-1". An unreadable file shows a tip and
        /// returns "-3" so the tree keeps its state. Otherwise the id from the map is returned.
        /// </summary>
        private string ws_RenderVoyage(string text, bool toShow)
        {
            if (!toShow)
            {
                map.CommonVoyageRemove(text);
                info.ClearVoyage(text);
                return "";
            }
            string path = Path.Combine(ws.CurrWorkSpacePath, text);
            // A missing file does not match here and falls to ReadVoyage, which returns null for
            // it.
            if (File.Exists(path) && new FileInfo(path).Length == 0)
            {
                plan.PlanVoyage(text);
                return "-1";
            }
            VoyageInfoModel model = ReadVoyage(path);
            if (model == null)
            {
                MessageShowDlg.Instance().ShowTip(Constants.MFW_VOYAGEFILEERROR);
                return "-3";
            }
            // The model is passed by ref, and the table is given whatever model the map left in
            // it.
            string id = map.CommonVoyageAdd(ref model);
            info.Model = model;
            return id;
        }

        /// <summary>
        /// A false Read and any exception both come back as null.
        /// </summary>
        private VoyageInfoModel ReadVoyage(string path)
        {
            VoyageInfoModel model = new VoyageInfoModel();
            try
            {
                return model.Read(path) ? model : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The rows of a voyage as the voyage table shows them: each leg, then its routes.
        /// </summary>
        private string[][] VoyageRows(VoyageInfoModel model, out int[] childCount)
        {
            // Each row reads these eleven properties by name from the node. The rows come out
            // flat, each leg followed by its routes, and childCount holds each leg's route count:
            // legs with 2 and 0 routes give rows leg1, r1, r2, leg2 and childCount {2, 0}.
            string[] columns = { "From_disp", "FromEta_disp", "PortDays_disp", "FromEtd_disp", "To_disp", "ToEta_disp",
                "Distance_disp", "Weather_disp", "Speed_disp", "SeaDays_disp", "TotalDistance_disp" };
            List<string[]> rows = new List<string[]>();
            List<int> children = new List<int>();
            foreach (BaseNode leg in model.Root.Nodes)
            {
                rows.Add(Row(leg, columns));
                foreach (BaseNode route in leg.Nodes)
                    rows.Add(Row(route, columns));
                children.Add(leg.Nodes.Count);
            }
            childCount = children.ToArray();
            return rows.ToArray();
        }

        /// <summary>
        /// GetProperty needs every named property on the node's runtime type; Convert.ToString
        /// turns a null value into "".
        /// </summary>
        private static string[] Row(BaseNode node, string[] columns)
        {
            string[] row = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                row[i] = Convert.ToString(node.GetType().GetProperty(columns[i]).GetValue(node, null));
            return row;
        }

        /// <summary>
        /// Reads the selected voyage and its rows for a document; false when the file won't read.
        /// </summary>
        private bool VoyageDocumentData(WorkspaceEventArgs e, out string name, out string[][] rows, out int[] childCount)
        {
            // The document name is the node text without its extension.
            name = Path.GetFileNameWithoutExtension(e.WorkspaceBaseNode.Text);
            VoyageInfoModel model = ReadVoyage(Path.Combine(ws.CurrWorkSpacePath, e.WorkspaceBaseNode.Text));
            // The out values are set before the early return, so a failed read leaves rows and
            // childCount null.
            rows = null;
            childCount = null;
            if (model == null)
            {
                MessageShowDlg.Instance().ShowTip(Constants.MFW_VOYAGEDATAERROR);
                return false;
            }
            rows = VoyageRows(model, out childCount);
            return true;
        }

        /// <summary>
        /// Exports the voyage to a JPG, with the map, or to a CSV.
        /// </summary>
        private void ExportVoyage(WorkspaceEventArgs e, bool jpg)
        {
            string name;
            string[][] rows;
            int[] childCount;
            // Short-circuiting means nothing is exported when the file won't read; only a CSV
            // export skips the map image, and the tip shows only when Export reports success.
            if (VoyageDocumentData(e, out name, out rows, out childCount)
                && VoyageDocument.Instance().Export(jpg ? MapImage(e) : null, name, info.ColumnHeader.ToArray(),
                    childCount, rows, sysConf.LongUnit, sysConf.TimeUnit))
            {
                MessageShowDlg.Instance().ShowTip(Constants.TIP_ExportSucc);
            }
        }

        private void PrintVoyage(WorkspaceEventArgs e, bool preview)
        {
            string name;
            string[][] rows;
            int[] childCount;
            if (!VoyageDocumentData(e, out name, out rows, out childCount))
                return;
            if (preview)
                VoyageDocument.Instance().PrintPreview(MapImage(e), name, sysConf.LongUnit, sysConf.TimeUnit, info.ColumnHeader.ToArray(), rows, childCount);
            else
                VoyageDocument.Instance().Print(MapImage(e), name, sysConf.LongUnit, sysConf.TimeUnit, info.ColumnHeader.ToArray(), rows, childCount);
        }

        /// <summary>
        /// Exports the voyage as a JPG into the temporary folder and opens the mail form with it.
        /// </summary>
        private void ws_VoyageSendEMail(WorkspaceEventArgs e)
        {
            string name;
            string[][] rows;
            int[] childCount;
            if (!VoyageDocumentData(e, out name, out rows, out childCount))
                return;
            string file = Path.Combine(Path.GetTempPath(), name + ".jpg");
            // The drawn document image is saved as a JPEG in the temp folder and attached with an
            // empty recipient.
            VoyageDocument.Instance().Draw(MapImage(e), name, sysConf.LongUnit, sysConf.TimeUnit, info.ColumnHeader.ToArray(), rows, childCount)
                .Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);
            SendMail("", name, "", file);
        }

        /// <summary>
        /// The map with the voyage on it, shown as its check box in the tree shows it.
        /// </summary>
        private Image MapImage(WorkspaceEventArgs e)
        {
            // Checking the node first gets the voyage onto the map before capture; the setter
            // notifies the tree model only when the state actually changes.
            e.WorkspaceBaseNode.CheckState = CheckState.Checked;
            Control image = map.MapImage;
            // Math.Max keeps both sides at least 1, since a Bitmap cannot be zero-sized, for
            // example while the window is minimised.
            Bitmap bitmap = new Bitmap(Math.Max(1, image.Width), Math.Max(1, image.Height));
            image.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            return bitmap;
        }
        #endregion

        #region login
        /// <summary>
        /// Shows the login dialog; true when the service accepted the login.
        /// </summary>
        private bool Login()
        {
            // Any result other than OK sets the flag false, even if the user was logged in before.
            using (LoginForm form = new LoginForm())
            {
                sysConf.IsLogin = form.ShowDialog(this) == DialogResult.OK;
            }
            UpdateLoginItems();
            return sysConf.IsLogin;
        }

        private void AutoLogin()
        {
            using (LoginForm form = new LoginForm())
            {
                // The stored name and password are decrypted with the program key and passed to
                // the form's login without showing it.
                sysConf.IsLogin = form.Login(DES.DecryptString(sysConf.Name, Constants.VD_KEY),
                    DES.DecryptString(sysConf.Pwd, Constants.VD_KEY));
            }
            UpdateLoginItems();
        }

        private void Logout()
        {
            // The service is told only when logged in; the flag is cleared either way.
            if (sysConf.IsLogin)
                WSRequestProxy.Instance().UserLogout(sysConf.UserName, sysConf.Session_id);
            sysConf.IsLogin = false;
            UpdateLoginItems();
        }

        private void UpdateLoginItems()
        {
            loginItem.Enabled = !sysConf.IsLogin;
            logoutItem.Enabled = sysConf.IsLogin;
        }
        #endregion

        #region map tools, options, about and messages
        /// <summary>
        /// Checks only the button of the map's active tool; the ruler is not in the lookup and is
        /// set separately.
        /// </summary>
        private void UpdateToolButtons()
        {
            foreach (KeyValuePair<SharpMap.Forms.MapImage.Tools, ToolStripButton> pair in toolButtons)
                pair.Value.Checked = map.MapImage.ActiveTool == pair.Key;
            rulerButton.Checked = map.MapImage.ActiveTool == SharpMap.Forms.MapImage.Tools.Ruler;
        }

        /// <summary>
        /// The single place where the layer switches, the menu checks and the map layers are set
        /// together, so all three stay in step.
        /// </summary>
        private void ShowLayers(bool graticule, bool ports)
        {
            sysConf.DisGraticule = graticule ? "1" : "0";
            sysConf.DisPort = ports ? "1" : "0";
            graticuleItem.Checked = graticule;
            portsItem.Checked = ports;
            map.EnableGridLayer(graticule);
            map.EnablePortsLayer(ports);
        }

        /// <summary>
        /// A cancelled dialog returns before the final refresh. After OK, the plan result is
        /// refreshed and the layers are re-applied from the configuration. ModifyIndex 2 copies
        /// every proxy field into the configuration and saves it at once.
        /// </summary>
        private void ShowOptions(int tab)
        {
            using (Options options = new Options())
            {
                options.SelectedIndex = tab;
                if (options.ShowDialog(this) != DialogResult.OK)
                    return;
                if (options.ChangeLanguage)
                {
                    // held at their designed size while the designed layout is applied, then docked again
                    foreach (TabPage page in bottomTabs.TabPages) page.SuspendLayout();
                    plan.SwitchLanguage();
                    info.SwitchLanguage();
                    baltic.SwitchLanguage();
                    foreach (TabPage page in bottomTabs.TabPages) page.ResumeLayout();
                    MessageShowDlg.Instance().SwitchLanguage();
                    LiveUpdateDlg.Instance().SwitchLanguage();
                    MessageManager.Instance().RefreshMessage();
                }
                if (options.ModifyIndex == 2)
                {
                    sysConf.UseHttpProxy = options.UseHttpProxy;
                    sysConf.UseIEProxySetting = options.UseIEProxySetting;
                    sysConf.ProxyAddress = options.ProxyAddress;
                    sysConf.ProxyPort = options.ProxyPort;
                    sysConf.CheckUser = options.CheckUser;
                    sysConf.ProxyUser = options.ProxyUser;
                    sysConf.ProxyPassword = options.ProxyPassword;
                    sysConf.ProxyRegion = options.ProxyRegion;
                    sysConf.SaveConfigure();
                }
            }
            plan.RefreshResult();
            ShowLayers(sysConf.DisGraticule == "1", sysConf.DisPort == "1");
        }

        private void ShowAbout()
        {
            using (AboutDlg about = new AboutDlg())
            {
                about.RefreshLabel();
                about.ShowDialog(this);
            }
        }

        /// <summary>
        /// A null message is ignored. The icon follows the code type, defaulting to ready, and the
        /// warning label shows how many messages the warning stack holds.
        /// </summary>
        private void ShowMessage(ResultMessage msg)
        {
            if (msg == null)
                return;
            statusLabel.Text = msg.Name;
            statusLabel.Image = msg.CodeType == ResultMessage.SystemCodeType.ERROR ? Properties.Resources.error
                : msg.CodeType == ResultMessage.SystemCodeType.WARNING ? Properties.Resources.warn : Properties.Resources.ready;
            warnLabel.Text = MessageManager.Instance().WarnMsgStack.Count.ToString();
        }

        /// <summary>
        /// The dialog opens only when there are warnings to show.
        /// </summary>
        private void ShowWarnings()
        {
            MessageShowDlg dlg = MessageShowDlg.Instance();
            dlg.MsgList = MessageManager.Instance().WarnMsgStack;
            if (dlg.MsgList.Count > 0)
                dlg.Show();
        }
        #endregion

        #region close
        /// <summary>
        /// Subscribers to the base event run first, and a cancel from them skips all saving.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel)
                return;
            // The tree's check result is not used; only the plan grid can stop the close.
            ws.CheckAndSave();
            if (!plan.CheckAndSave())
            {
                e.Cancel = true;
                return;
            }
            info.Save();
            DesignVoyageKitsForm.CurrToolForm().Hide();
            sysConf.SaveConfigure();
            WorkspacesConfigure.Instance().SaveConfigure();
            // Logging out comes last, after all settings have been saved.
            Logout();
        }

        /// <summary>
        /// Closes the program and hands the downloaded update to update.exe.
        /// </summary>
        public void ExitAndUpdate()
        {
            // Close may be cancelled by the plan grid, so the update tool starts only when the
            // form was disposed or hidden.
            Close();
            if (IsDisposed || !Visible)
            {
                StartTool.StartUpdateCloseMe();
            }
        }

        /// <summary>
        /// Opens the mail form with the given message and attachment.
        /// </summary>
        public static void SendMail(string to, string subject, string body, string attachment)
        {
            // Opens a modeless mail form; it is not kept or disposed here.
            EmailForm form = new EmailForm(to, subject, body, attachment);
            form.Show();
        }
        #endregion
    }
}

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// Shows (toShow true) or hides a voyage. Returns "-3" to keep the state, the voyage's "CV"
    /// id when it is shown, "" when it is hidden and "-1" for an empty voyage file.
    /// </summary>
    public delegate string RenderVoyage(string idOrFileText, bool toShow);
    public delegate void WorkspaceEventHandler(WorkspaceEventArgs e);
    public delegate void SelectPointEventHandler(SharpMap.Geometries.Point point);
    public delegate void QueryObject(System.Drawing.Point location, string id);
    public delegate bool VoyageInfoChangeModel(VoyageInfoModel model);
    public delegate void PortRefreshDelegate();
    public delegate bool SavePlanVoyageEventHandler(object sender, PlanVoyageModelEventArgs e);
    public delegate string[] GetCategoriesEventHandler();
    public delegate bool AuthoriationEventHandler();
    public delegate void SelectedPortChangeEventHandler(string portId);
    public delegate void AliasFindDlgEventHandler(object sender, AliasFindDlgEventArgs e);
    public delegate void BalticInfoHandler(BalitcInfoModel model);
    public delegate void SessionTimeOutEventHanlder();
    public delegate void NameChanged(string name);
    public delegate void ContentChanged();
    public delegate void AddInfoEventHandler(LabelInfo label);
}

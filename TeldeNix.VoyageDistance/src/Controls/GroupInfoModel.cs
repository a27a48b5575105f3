/*
 * A data model for one group of labels: a name, an optional title label, an optional bottom label
 * and a list of LabelInfo items. NameChanged fires when Name takes a new value. ContentChanged
 * fires when the title or bottom text changes, or when items are added or cleared through Add and
 * Clear. Changes made straight to InfoCollection, or to the LabelInfo objects themselves, raise
 * nothing.
 */
using System.Collections.ObjectModel;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// 组数据模型
    /// </summary>
    public class GroupInfoModel
    {
        /// <summary>
        /// 名称修改事件
        /// </summary>
        public event NameChanged NameChanged;


        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Setting the same name again raises nothing; handlers receive the new name.
                if (_name != value)
                {
                    _name = value;
                    if (this.NameChanged != null)
                        this.NameChanged(value);
                }
            }
        }
        /// <summary>
        /// 组标题
        /// </summary>
        internal LabelInfo Title
        {
            get { return _title; }
            set { _title = value; }
        }
        /// <summary>
        /// 组标题
        /// </summary>
        public string TitleText
        {
            get { return Title != null ? Title.Text : ""; }
            set
            {
                // The comparison uses the current text, which reads "" while Title is null. So
                // with no Title, setting "" does nothing, while any other value raises
                // ContentChanged even though nothing is stored.
                if (TitleText != value)
                {
                    if (Title != null)
                        Title.Text = value;
                    if (ContentChanged != null)
                        ContentChanged();
                }
            }
        }

        /// <summary>
        /// 组条目
        /// </summary>
        internal LabelInfo Bottom
        {
            get { return _bottom; }
            set { _bottom = value; }
        }
        /// <summary>
        /// 组条目
        /// </summary>
        public string BottomText
        {
            get { return Bottom != null ? Bottom.Text : ""; }
            set
            {
                // Same rule as TitleText, applied to the Bottom label.
                if (BottomText != value)
                {
                    if (Bottom != null)
                        Bottom.Text = value;
                    if (ContentChanged != null)
                        ContentChanged();
                }
            }
        }

        /// <summary>
        /// 信息集合
        /// </summary>
        public Collection<LabelInfo> InfoCollection
        {
            get { return _infoCollection; }
            // Replacing the collection raises no event, and Add and Clear then work on the new
            // one; a null collection makes them throw.
            set { _infoCollection = value; }
        }

        public GroupInfoModel(string name)
        {
            // Goes through the Name setter, but no handler can be attached yet, so no event is
            // raised.
            Name = name;
        }

        public GroupInfoModel()
        {
        }

        /// <summary>
        /// 内容发生变化时触发
        /// </summary>
        public event ContentChanged ContentChanged;
        /// <summary>
        /// 标签添加事件
        /// </summary>
        public event AddInfoEventHandler AddInfo;


        /// <summary>
        /// ContentChanged is raised after the change, and Clear raises it even when the list was
        /// already empty.
        /// </summary>
        public void Add(LabelInfo label)
        {
            InfoCollection.Add(label);
            if (ContentChanged != null)
                ContentChanged();
        }

        public void Clear()
        {
            InfoCollection.Clear();
            if (ContentChanged != null)
                ContentChanged();
        }

        private string _name = "GroupInfo";
        private LabelInfo _title;
        private LabelInfo _bottom;
        private Collection<LabelInfo> _infoCollection = new Collection<LabelInfo>();
    }

    class GroupInfoData
    {
    }
}

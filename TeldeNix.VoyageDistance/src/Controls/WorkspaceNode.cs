/*
 * Defines the nodes of a workspace tree: a root, category folders and voyage leaves, each keeping
 * its text, file path and id in a WorkspaceData object stored in the node's Tag. Each node builds
 * its XPath by appending its own step to its parent's path. Category and voyage nodes take their
 * folder from the parent chain up to the root's stored path. A voyage node stands for a file on
 * disk, so renaming it moves the file, copying it duplicates the file and DeleteRela deletes it. A
 * voyage's id drives its check state, and Save writes the tree into XmlUtil from the root down.
 */
using System;
using System.Windows.Forms;
using Aga.Controls.Tree;
using System.IO;
using TeldeNix.Utilities;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.VoyageDistance.Configure;
using TeldeNix.VoyageDistance.Configure.Workspace;
using TeldeNix.VoyageDistance.Message;
using TeldeNix.VoyageDistance.Utils;

namespace TeldeNix.VoyageDistance.Controls
{
    /// <summary>
    /// Plain holder for a node's values, which the node keeps in Tag. Id starts at "-2", a value
    /// that none of the rules in WorkspaceBaseNode.Id act on, so a fresh node's check state is left
    /// alone until an id is set.
    /// </summary>
    public class WorkspaceData
    {
        String _text = "";
        String _xmlPath = "";
        String _filePath = "";
        String _id = "-2";

        public String Text
        {
            set
            {
                _text = value;
            }
            get
            {
                return _text;
            }
        }

        public String XmlPath
        {
            set
            {
                _xmlPath = value;
            }
            get
            {
                return _xmlPath;
            }
        }

        public String FilePath
        {
            set
            {
                _filePath = value;
            }
            get
            {
                return _filePath;
            }
        }

        public String Id
        {
            set
            {
                _id = value;
            }
            get
            {
                return _id;
            }
        }
    }

    /// <summary>
    /// Common base for workspace tree nodes. Its values live in a WorkspaceData held in Tag. The
    /// constructor creates that object, so every derived constructor can already use Text, Id and
    /// FilePath.
    /// </summary>
    public abstract class WorkspaceBaseNode : BaseNode
    {
        /// <summary>
        /// Hides the base Parent so callers get a WorkspaceBaseNode; the cast throws
        /// InvalidCastException if the base parent is a node of another type.
        /// </summary>
        public new WorkspaceBaseNode Parent
        {
            set
            {
                base.Parent = value;
            }
            get
            {
                return (WorkspaceBaseNode)base.Parent;
            }
        }

        public override Int32 Seq
        {
            set
            {
                _seq = value;
            }
            get
            {
                return _seq;
            }
        }

        /// <summary>
        /// Private typed view of Tag; any other non-null object stored in Tag makes the getter
        /// throw InvalidCastException.
        /// </summary>
        WorkspaceData Data
        {
            set
            {
                this.Tag = value;
            }
            get
            {
                return (WorkspaceData)this.Tag;
            }
        }

        public String XmlPath
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.XmlPath + SelfXml;
                }
                return SelfXml;
            }
        }

        /// <summary>
        /// Returns this node's own stored path when it is non-empty. Otherwise it looks only one
        /// level up, at the parent's stored path rather than the parent's FilePath property, and a
        /// root with no path returns the empty string. Category and voyage nodes override the
        /// getter to follow the whole chain.
        /// </summary>
        public virtual String FilePath
        {
            get
            {
                if (Data.FilePath == "")
                {
                    if (Parent != null)
                    {
                        return ((WorkspaceData)Parent.Tag).FilePath;
                    }
                    else
                    {
                        return Data.FilePath;
                    }
                }
                return Data.FilePath;
            }
            set
            {
                Data.FilePath = value;
            }
        }

        /// <summary>
        /// XPath step for this node alone; XmlPath joins these steps from the root down.
        /// </summary>
        protected abstract String SelfXml
        {
            get;
        }

        /// <summary>
        /// NotifyModel is called only when the text really changes, so setting the same text again
        /// does nothing.
        /// </summary>
        public String Text
        {
            set
            {
                if (Data.Text != value)
                {
                    Data.Text = value;
                    NotifyModel();
                }
            }
            get
            {
                return Data.Text;
            }
        }

        /// <summary>
        /// The name the user edits. Derived setters check the new value and may refuse it, while
        /// Text is set without any checks.
        /// </summary>
        public abstract String Name
        {
            set;
            get;
        }

        /// <summary>
        /// Maps the id to a check state. When the id is unchanged, a "CV" prefix or an empty id is
        /// written straight to _checkState, bypassing the CheckState setter. When the id changes,
        /// "-1" sets Indeterminate through the field, while a "CV" id or an empty id goes through
        /// the CheckState setter and its model side effects. Any other id, such as the starting
        /// "-2", leaves the check state as it was. Example: a new empty voyage goes from "-2" to
        /// "-1" and becomes Indeterminate.
        /// </summary>
        public String Id
        {
            set
            {
                String oldId = Data.Id;
                Data.Id = value;
                if (value == oldId)
                {
                    if (value.StartsWith("CV"))
                    {
                        this._checkState = CheckState.Checked;
                    }
                    else if (value == "")
                    {
                        this._checkState = CheckState.Unchecked;
                    }
                    
                }
                else
                {
                    if (value == "-1")
                    {
                        this._checkState = CheckState.Indeterminate;
                    }
                    else
                    {
                        if (Data.Id.StartsWith("CV"))
                        {
                            CheckState = CheckState.Checked;
                        }
                        else if (Data.Id == "")
                        {
                            CheckState = CheckState.Unchecked;
                        }
                    }
                }
            }
            get
            {
                return Data.Id;
            }
        }

        /// <summary>
        /// The model's IsModified flag is read first and restored after the base setter, so a check
        /// change alone does not leave the workspace marked modified. A node with id "-1" that is
        /// already Indeterminate keeps that state, whatever value is given. Checking a node in a
        /// BalticWorkspaceModel calls OtherCheckedInvalidate with the model path and this node
        /// before the base state changes.
        /// </summary>
        public override CheckState CheckState
        {
            set
            {
                bool ModifiedBeforeCheck = FindModel().IsModified;
                if (Id == "-1" && base.CheckState==CheckState.Indeterminate)
                {//Id为－1，设置了－1并不改变Id，不用设置Model的IsModified
                    NotifyModel();
                    return;
                }

                //如果设置此节点为Checked，要使其他航次Check无效化
                BaseModel model = FindModel();
                if (value == CheckState.Checked && (model is BalticWorkspaceModel))
                {
                    ((BalticWorkspaceModel)model).OtherCheckedInvalidate(model.GetPath(Model.Root), this);
                }
                base.CheckState = value;
                // Puts back the flag that the invalidation or the base setter may have changed.
                FindModel().IsModified = ModifiedBeforeCheck;
            }
            get
            {
                return base.CheckState;
            }
        }

        /// <summary>
        /// Creates the WorkspaceData first, because every property above reads or writes through
        /// it. Base constructors run before derived ones, so subclasses can rely on it.
        /// </summary>
        public WorkspaceBaseNode()
        {
            Data = new WorkspaceData();
        }

        /// <summary>
        /// 判断分类节点或航次节点是否存在于本节点下
        /// </summary>
        /// <param name="text">类名或航次文件名</param>
        /// <returns></returns>
        public Boolean ExistNode(string text)
        {
            // Matches this node's own text first and then scans the children. Category children
            // are searched recursively, voyage children are compared by their full Text including
            // the file suffix, and other node kinds are skipped.
            if (this.Text==text)
            {
                return true;
            }
            for (int i = 0; i < Nodes.Count; i++)
            {
                if(Nodes[i] is CategoryNode)
                {
                    if (((CategoryNode)Nodes[i]).ExistNode(text))
                    {
                        return true;
                    }
                }
                else if (Nodes[i] is VoyageNode)
                {
                    if (((VoyageNode)Nodes[i]).Text == text)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Removes what the node stands for outside the tree; of the three node classes here, only
        /// VoyageNode does any work, deleting its file.
        /// </summary>
        public abstract void DeleteRela();
    }

    /// <summary>
    /// Root of the tree; its stored FilePath is the folder that category and voyage nodes resolve
    /// to.
    /// </summary>
    public class WorkspaceNode : WorkspaceBaseNode
    {

        public WorkspaceNode(string path)
        {
            FilePath = path;
        }

        public WorkspaceNode(String path, String name)
        {
            FilePath=path;
            Text = name;
        }

        protected override String SelfXml
        {
            get
            {
                // Root step of every node's XPath.
                return "/workspace";
            }
        }

        #region IEditable 成员
        /// <summary>
        /// The root name has no checks: any different value, even an empty one, is accepted and
        /// marks the model modified.
        /// </summary>
        public override String Name
        {
            set
            {
                if (Text != value)
                {
                    Text = value;
                    Model.IsModified = true;
                }
            }

            get
            {
                return Text;
            }
        }
        #endregion

        public override void DeleteRela()
        {
            
        }

        /// <summary>
        /// The root writes no element of its own; it lets each child append itself in order.
        /// </summary>
        public override void Save(XmlUtil xmlUtil)
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].Save(xmlUtil);
            }
        }
    }

    /// <summary>
    /// A folder of voyages under the root. IsLeaf is always false, so even a category with no
    /// children is not treated as a leaf.
    /// </summary>
    public class CategoryNode : WorkspaceBaseNode
    {
        public override Boolean IsLeaf
        {
            get
            {
                return false;
            }

        }

        protected override String SelfXml
        {
            get
            {
                // Quotes the text with WorkspaceConfigure.XPathLiteral, whereas the voyage step
                // puts its text between single quotes unchanged.
                return "/category[@text=" + WorkspaceConfigure.XPathLiteral(Text) + "]";
            }
        }

        #region IEditable 成员
        /// <summary>
        /// Rejects an empty name and a name already used by any category the model lists, showing a
        /// tip in each case and leaving Text unchanged. Giving the current name does nothing and
        /// shows no tip, because that check comes before the duplicate search.
        /// </summary>
        public override String Name
        {
            set
            {
                //类名为空
                if (String.IsNullOrEmpty(value))
                {
                    MessageShowDlg.Instance().ShowTip(Constants.TIP_WSCategoryNameEmpty);
                    return;
                }
                if (Text != value)
                {

                    Boolean category_exists = false;
                    foreach (String category in ((WorkspaceModel)Model).GetCategories())
                    {
                        if (value == category)
                        {
                            category_exists = true;
                            break;
                        }
                    }
                    //类名已存在
                    if (category_exists)
                    {
                        MsgDesResourceProvider mdrp = MsgDesResourceProvider.Instance();
                        String title,format;
                        mdrp.GetMessageName(Constants.SF_WSCategoryExist,out format);
                        mdrp.GetMessageName(Constants.S_Tip, out title);
                        MessageShowDlg.Instance().ShowTip(
                            String.Format(format, value), title,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    Text = value;
                    Model.IsModified = true;
                }
            }

            get
            {
                return Text;
            }
        }
        #endregion

        /// <summary>
        /// Resolves the folder through the parent's FilePath, so it walks up to the root's stored
        /// path. The inherited setter can still store a path on the category, but this getter
        /// ignores it.
        /// </summary>
        public override String FilePath
        {
            get
            {
                return Parent.FilePath;
            }
        }

        public CategoryNode(string text, WorkspaceBaseNode parent)
        {
            Parent = parent;
            Text = text;
        }

        public override void DeleteRela()
        {

        }

        /// <summary>
        /// Appends a category element through AddParentNode and then sets the text attribute on the
        /// last category under /workspace, which assumes the new element lands there. The attribute
        /// must exist before the children save, because each VoyageNode.Save finds its parent
        /// element by the XPath built from that text.
        /// </summary>
        public override void Save(XmlUtil xmlUtil)
        {
            xmlUtil.AddParentNode("category");
            String xml = "/workspace/category[last()]";
            xmlUtil.AddAttribute(xml, "text", Text);
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].Save(xmlUtil);
            }
        }
    }

    /// <summary>
    /// Leaf for one voyage file in the workspace folder. Text is the file name, including the
    /// Constants.VOYAGEFILE_APPEND suffix, and Name is the part before that suffix.
    /// </summary>
    public class VoyageNode : WorkspaceBaseNode
    {
        public override Boolean IsLeaf
        {
            get
            {
                return true;
            }
        }

        protected override String SelfXml
        {
            get
            {
                return "/voyage[@text='" + Text + "']";
            }
        }

        #region IEditable 成员
        /// <summary>
        /// Renaming works on the file first. If the current file is missing, the user may drop the
        /// node from the model, and nothing is renamed. If the model already holds a voyage with
        /// the new file name, a tip is shown. If a file with the new name exists on disk but not in
        /// the model, the user may add it as another node beside this one, which keeps its own
        /// name. Otherwise the file is moved, Text gets the suffix and the model is marked
        /// modified.
        /// </summary>
        public override String Name
        {
            set
            {
                //航次名为空
                if (String.IsNullOrEmpty(value))
                {
                    MessageShowDlg.Instance().ShowTip(Constants.TIP_WSVoyageNameEmpty);
                    return;
                }
                if (Name != value)
                {
                    String oldName = Name;
                    // Example: the value "Trip2" gives newText "Trip2" plus VOYAGEFILE_APPEND, and
                    // newPath lies in the same folder as the current file.
                    String newText = value + Constants.VOYAGEFILE_APPEND ;
                    String path = System.IO.Path.Combine(FilePath, Text);
                    String newPath = System.IO.Path.Combine(FilePath, newText);
                    MsgDesResourceProvider mdrp = MsgDesResourceProvider.Instance();
                    MessageShowDlg msd = MessageShowDlg.Instance();
                    //航次文件不存在
                    String caption;
                    mdrp.GetMessageName(Constants.S_Tip, out caption);
                    String moreinfo;
                    if (!File.Exists(path))
                    {
                        mdrp.GetMessageName(Constants.SF_WSVoyageFileNotExist, out moreinfo);
                        if (msd.ShowTip(
                        String.Format(moreinfo, Text), caption,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            ((WorkspaceModel)FindModel()).RemoveOut(this);
                        }
                        return;
                    }
                    //航次名已存在
                    WorkspaceModel model = (WorkspaceModel)Model;
                    if (model.ExistVoyage(newText))
                    {
                        mdrp.GetMessageName(Constants.SF_WSVoyageAlreadyExistRenameOther, out moreinfo);
                        msd.ShowTip(
                            String.Format(moreinfo, newText), caption,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    if (File.Exists(newPath))
                    {
                        mdrp.GetMessageName(Constants.SF_WSVoyageFileNotExistRenameOther, out moreinfo);
                        if (msd.ShowTip(
                        String.Format(moreinfo, value), caption,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // The new node stands for the file already on disk; this node and its
                            // own file are left untouched.
                            VoyageNode node = new VoyageNode(newText, Parent);
                            Parent.Nodes.Add(node);
                            Model.IsModified = true;
                        }
                        return;
                    }
                    // The move is skipped when both paths are the same, but OnVoyageNameChanged
                    // below still runs with the old name.
                    if (path != newPath)
                    {
                        File.Move(path, newPath);
                        Text = value + Constants.VOYAGEFILE_APPEND;
                        Model.IsModified = true;
                    }
                    model.OnVoyageNameChanged(this, oldName);
                }
            }
            // Cuts the text at the first occurrence of the suffix, and a text without the suffix
            // is returned whole. Example: "Trip2" plus the suffix gives "Trip2".
            get
            {
                int index = Text.IndexOf(Constants.VOYAGEFILE_APPEND);
                if (index != -1)
                {
                    return Text.Substring(0, index);
                }
                return Text;
            }
        }
        #endregion

        /// <summary>
        /// Resolves through the parent chain, the same way the category override does.
        /// </summary>
        public override String FilePath
        {
            get
            {
                return Parent.FilePath;
            }
        }
        
        public VoyageNode(string text, WorkspaceBaseNode parent)
        {
            Text = text;
            Parent = parent;
        }

        /// <summary>
        /// EMPTY sets the id to "-1", which makes the node Indeterminate. NOTEMPTY sets it to "",
        /// which makes the node Unchecked through the CheckState setter. Any other type keeps the
        /// starting id "-2" and leaves the check state untouched.
        /// </summary>
        public VoyageNode(string text, WorkspaceBaseNode parent,WorkspaceModel.VoyageFileType typeOfVoyage):this(text,parent)
        {
            if (typeOfVoyage == WorkspaceModel.VoyageFileType.EMPTY)
            {
                Id = "-1";
            }
            else if (typeOfVoyage == WorkspaceModel.VoyageFileType.NOTEMPTY)
            {
                Id = "";
            }
        }

        /// <summary>
        /// 复制节点，返回的是引用，但是是独立的拷贝，
        /// 调用此构造函数后可以直接将节点插入到树中
        /// </summary>
        /// <param name="voyageNode"></param>
        public VoyageNode(VoyageNode voyageNode)
        {
            // The new file name comes from FileUtil.GenNewName, given "Dup" and the source file's
            // full path.
            string oldPath = Path.Combine(voyageNode.Parent.FilePath, voyageNode.Text);
            string newName = FileUtil.GenNewName("Dup", oldPath, new FileNameProvider());
            Text = newName;
            // Parent must be set before newPath is built, because FilePath reads the folder from
            // the parent.
            Parent = voyageNode.Parent;
            // An empty voyage stays "-1" and Indeterminate. Any other source id, even one starting
            // with "CV", becomes "", so the copy starts unchecked.
            Id = voyageNode.Id == "-1" ? "-1" : "";
            //复制文件
            string newPath = Path.Combine(Parent.FilePath, newName);
            FileUtil.CopyFile(oldPath, newPath, FileUtil.OPERTYPE.NONE);
        }

        /// <summary>
        /// Deletes the voyage file in the workspace folder; the node itself is not removed here.
        /// </summary>
        public override void DeleteRela()
        {
            File.Delete(Path.Combine(Parent.FilePath, Text));
        }

        /// <summary>
        /// Adds a voyage element under the parent's XPath and sets the text attribute on the last
        /// voyage child there. A category parent must therefore already carry its text attribute,
        /// as CategoryNode.Save writes it before saving its children.
        /// </summary>
        public override void Save(XmlUtil xmlUtil)
        {
            xmlUtil.AddChildNode(Parent.XmlPath, "voyage");
            String xml = Parent.XmlPath + "/voyage[last()]";
            xmlUtil.AddAttribute(xml, "text" , Text);
        }
    }
}

/*
 * Provides a user control that hosts a tree view, plus the tree model that feeds it and reads and
 * writes a voyage as XML. The model's root row owns the leg rows. GetChildren returns the children
 * of whichever row a tree path ends at, or of the root for the top level. Read loads the file and
 * takes the two description values. It then has the root read its rows recursively and walks the
 * legs to collect port points and strait or canal points. Save rebuilds the file from scratch and
 * has the root write into it, and both clear IsModified.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Aga.Controls.Tree;
using TeldeNix.Utilities;
using SharpMap.Geometries;
using TeldeNix.VoyageDistance.Message;
using System.IO;

namespace TeldeNix.VoyageDistance.Controls
{
    public partial class BaticTreeViewControl : UserControl
    {
        /// <summary>
        /// Exposes the designer-created tree so an owner can assign a model such as BalitcInfoModel
        /// and handle its events.
        /// </summary>
        public TreeViewAdv TreeView { get { return _baltictreeViewAdv; } }

        public BaticTreeViewControl()
        {
            InitializeComponent();
        }
    }

    public class BalitcInfoModel : BaseModel
    {
        /// <summary>
        /// Hides the base Root with a typed view; the getter uses "as", so it returns null if the
        /// base root is not a BalticBaseRow.
        /// </summary>
        public BalticBaseRow Root
        {
            get
            {
                return base.Root as BalticBaseRow;
            }
            set
            {
                base.Root = value;
            }
        }

        /// <summary>
        /// 航程名称
        /// </summary>
        public string VoyageName
        {
            get
            {
                return _voyageName;
            }
            set
            {
                _voyageName = value;
            }
        }

        /// <summary>
        /// 当前正在使用的Voyage
        /// </summary>
        public string VoyageId
        {
            get { return _voyageId; }
            set { _voyageId = value; }
        }

        /// <summary>
        /// 航程存放路径
        /// </summary>
        public string VoyageFilePath
        {
            get
            {
                return _voyageFilePath;
            }
            set
            {
                _voyageFilePath = value;
            }
        }

        /// <summary>
        /// 航程英文描述
        /// </summary>
        public string VoyageDesc_EN
        {
            get
            {
                return _voyageDesc_en;
            }
            set
            {
                _voyageDesc_en = value;
            }
        }

        /// <summary>
        /// 航程中文描述
        /// </summary>
        public string VoyageDesc_CH
        {
            get
            {
                return _voyageDesc_CH;
            }
            set
            {
                _voyageDesc_CH = value;
            }
        }

        /// <summary>
        /// 保存航程上所有点（港口+海峡）
        /// </summary>
        public List<System.Drawing.PointF> CurrPoints 
        {
            get { return _currpoints; }
        }

        /// <summary>
        /// 保存经过的港口
        /// </summary>
        public List<CustPoint> Ports
        {
            get { return _ports; }
        }

        /// <summary>
        /// Text fields start as empty strings, so their getters return "" rather than null before
        /// Read runs.
        /// </summary>
        private string _voyageName = "";
        private string _voyageId = "";
        private string _voyageFilePath = "";
        private string _voyageDesc_en = "";
        private string _voyageDesc_CH = "";

        /// <summary>
        /// Read appends to these lists and does not empty them first, so points from each
        /// successful call add up in the same model.
        /// </summary>
        private List<System.Drawing.PointF> _currpoints = new List<System.Drawing.PointF>();

        private List<CustPoint> _ports = new List<CustPoint>();

        public BalitcInfoModel()
        {
            // The root row is linked back to this model right after creation, before any row is
            // read or added.
            Root = new BalticRootRow();
            Root.Model = this;

        }

        /// <summary>
        /// Runs lazily as an iterator, so the children are only gathered when the tree enumerates
        /// the result.
        /// </summary>
        public override System.Collections.IEnumerable GetChildren(TreePath treePath)
        {

            var nodes = new List<BalticBaseRow>();
            var parent = treePath.LastNode as BalticBaseRow;
            int i;

            // A path with no last node means the tree asks for its top level, which maps to Root.
            if (parent == null)
            {
                parent = Root;

            }

            for (i = 0; i < parent.Nodes.Count; i++)
            {
                // Each child is cast with "as", so a child that is not a BalticBaseRow is yielded
                // as null.
                nodes.Add((parent.Nodes[i] as BalticBaseRow));
            }
            foreach (var child in nodes)
            {

                yield return child;
            }
        }

        /// <summary>
        /// 保存航程
        /// </summary>
        public override void Save(string path)
        {
            // 先删除原航程文件
            FileUtil.DeleteFile(path);

            // 创建只有root结点的航程文件
            XmlUtil.WriteXmlOnlyRoot("voyage", path);

            // The old file is deleted and a file holding only the voyage element is created first,
            // so Root.Save writes its rows into an otherwise empty document.
            XmlUtil xmlUtil = new XmlUtil(path);
            //保存表头
            Root.Save(xmlUtil);

            IsModified = false;

        }

        /// <summary>
        /// 读取Voyage
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool Read(string path)
        {
            // A missing file returns false without changing any model state.
            if (!File.Exists(path))
            {
                return false;
            }
            XmlUtil xmlUtil = new XmlUtil();
            // Only XML parse errors become a false return; other exceptions from LoadFile
            // propagate. The stored path is the folder, e.g. "D:\v\asia.xml" gives "D:\v".
            try
            {
                xmlUtil.LoadFile(path);

                //设置当前路径
                VoyageFilePath = Path.GetDirectoryName(path);
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }

            bool result = false;

            // Order matters: the descriptions are read, then the root rebuilds its rows, and only
            // then can the legs below be walked.
            try
            {
                //读取Voyage基本信息
                ReadVoyageInfo(xmlUtil);

                //递归查询所有
                Root.Read(xmlUtil);

                // Each top-level node is cast to BalticLegRow by foreach. Legs A→B (Seq 1) then
                // B→C give Ports A, B, C, because only the first leg adds its start port.
                foreach (BalticLegRow node in Root.Nodes)
                {
                    //起始结点也是从root开始的
                    if (node.Seq == 1)
                    {
                        Ports.Add(new CustPoint(node.Data.FromPort.X, node.Data.FromPort.Y, node.Data.FromPort.Id, node.Data.FromPort.Name));
                    }

                    Ports.Add(new CustPoint(node.Data.ToPort.X, node.Data.ToPort.Y, node.Data.ToPort.Id, node.Data.ToPort.Name));

                    //绘制海峡/运河路线
                    if (node.PointList != null)
                    {

                        // Strait or canal points are appended in leg order.
                        CurrPoints.AddRange(node.PointList);
                    }

                }

                result = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // On success, Refresh drops an all-zero port list, the modified flag is cleared, and
            // the name comes from the file name, e.g. "asia.xml" gives "asia".
            if (result)
            {
                //clear point(0,0)
                this.Refresh();

                //重置修改标记
                IsModified = false;

                //航程名称
                VoyageName = Path.GetFileNameWithoutExtension(path);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 获取Voyage基本信息
        /// </summary>
        /// <param name="xmlUtil"></param>
        /// <returns></returns>
        private bool ReadVoyageInfo(XmlUtil xmlUtil)
        {

            // Both values come from fixed paths under the voyage root, and the method always
            // returns true.
            string xmlDesc_EN_Node = "/voyage/desc_en";
            VoyageDesc_EN = xmlUtil.GetXmlNodeValue(xmlDesc_EN_Node);


            string xmlDesc_CH_Node = "/voyage/desc_ch";
            VoyageDesc_CH = xmlUtil.GetXmlNodeValue(xmlDesc_CH_Node);

            return true;
        }

        /// <summary>
        /// Keeps Ports when at least one port has a nonzero X or Y, otherwise clears all of them.
        /// For example, (0,0),(0,0) is cleared, while (0,0),(12.5,0) is kept whole. CurrPoints is
        /// not touched.
        /// </summary>
        private void Refresh()
        {
            bool result = false;
            for (int i = 0; i < Ports.Count; i++)
            {
                if ((Ports[i]).X != 0 || (Ports[i]).Y != 0)
                {
                    result = true;
                    break;

                }
            }
            if (!result)
            {
                Ports.Clear();

            }
        }
    }
}

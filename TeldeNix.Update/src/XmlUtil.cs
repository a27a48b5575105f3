using System;
using System.Xml;
using System.IO;

namespace TeldeNix.Update
{
    /// <summary>
    /// a XmlUtil class 
    /// wraps XmlDocument to make it's easier to use XmlDocument by ourselves
    /// </summary>
    public class XmlUtil
    {
        #region Variables

        private string xmlFilePath;
        private enumXmlPathType xmlFilePathType;
        public string XmlFilePath
        {
            set
            {
                xmlFilePath = value;
            }
        }
        public enumXmlPathType XmlFilePathTyp
        {
            set
            {
                xmlFilePathType = value;
            }
        }

        XmlDocument xmlDoc = new XmlDocument();


        public enum enumXmlPathType
        {
            /// <summary>
            /// 绝对路径
            /// </summary>
            AbsolutePath = 0,

            /// <summary>
            /// 虚拟路径
            /// </summary>
            VirtualPath = 1,
        }
        #endregion

        #region Constructors

        /// <summary>
        /// constructor the first: argument null
        /// </summary>
        public XmlUtil()
        {
        }

        /// <summary>
        /// constructor the second: argument 1, string tempXmlFilePath
        /// </summary>
        /// <param name="tempXmlFilePath">tempXmlFilePath</param>
        public XmlUtil(string tempXmlFilePath)
        {
            this.xmlFilePathType = enumXmlPathType.VirtualPath;
            this.xmlFilePath = tempXmlFilePath;
            this.GetXmlDocument();
        }

        /// <summary>
        /// constructor the third: argument 2, string tempXmlFilePath, XmlUtil.enumXmlPathType tempXmlFilePathType
        /// </summary>
        /// <param name="tempXmlFilePath">tempXmlFilePath</param>
        /// <param name="tempXmlFilePathType">tempXmlFilePathType, VirtualPath or AbsolutePath</param>
        public XmlUtil(string tempXmlFilePath, enumXmlPathType tempXmlFilePathType)
        {
            this.xmlFilePathType = tempXmlFilePathType;
            this.xmlFilePath = tempXmlFilePath;
            this.GetXmlDocument();
        }
        #endregion

        #region Functions

        /// <summary>
        /// load the initial xml file
        /// </summary>
        /// <param name="tempXmlFilePath">tempXmlFilePath</param>
        /// <returns>bool</returns>
        public bool LoadFile(string tempXmlFilePath)
        {
            xmlFilePathType = enumXmlPathType.VirtualPath;
            xmlFilePath = tempXmlFilePath;
            try
            {
                GetXmlDocument();
            }
            catch (XmlException ex)
            {
                throw ex;                
            }

            return true;
        }

        /// <summary>
        /// get a XmlDocument from the variables that initial
        /// </summary>
        /// <returns>XmlDocument</returns>
        private XmlDocument GetXmlDocument()
        {
            XmlDocument rtXmlDocument = null;
            try
            {
                if (xmlFilePathType == enumXmlPathType.AbsolutePath)
                {
                    rtXmlDocument = GetXmlDocumentFromFile(xmlFilePath);
                }
                else if (xmlFilePathType == enumXmlPathType.VirtualPath)
                {
                    rtXmlDocument = GetXmlDocumentFromFile(xmlFilePath);
                }
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            return rtXmlDocument;

        }

        /// <summary>
        /// get the xmlDocument from the "tempXmlFilePath"
        /// </summary>
        /// <param name="tempXmlFilePath">tempXmlFilePath</param>
        /// <returns>XmlDocument</returns>
        private XmlDocument GetXmlDocumentFromFile(string tempXmlFilePath)
        {
            try
            {
                xmlDoc.Load(tempXmlFilePath);
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            return xmlDoc;

        }

        /// <summary>
        /// get the attribute value of a node ,return the value of the first go through node of the tempNode
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        /// <returns>string</returns>
        public string GetXmlNodeValue(string strNode, string strAttribute)
        {
            string xmlNodeValue = "";
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(strNode);

                    XmlAttributeCollection attributes = xmlNode.Attributes;
                    for (int i = 0; i < attributes.Count; i++)
                    {
                        if (attributes.Item(i).Name == strAttribute)
                        {
                            xmlNodeValue = attributes.Item(i).Value;
                            break;
                        }
                    }
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            catch (NullReferenceException)
            {
            }
            return xmlNodeValue;

        }

        /// <summary>
        /// get the attribute value of a node ,return the value of the first go through node of the tempNode
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        /// <returns>string</returns>
        public XmlNode GetXmlNode(string strNode)
        {
            try
            {
                return xmlDoc.SelectSingleNode(strNode);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// get the attribute value of a node ,return the value of the first go through node of the tempNode
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        /// <returns>string</returns>
        public string[] GetXmlNodesValue(string strNode, string strAttribute)
        {
            string[] xmlNodeValues;
            try
            {
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes(strNode);
                xmlNodeValues = new string[xmlNodeList.Count];//数组大小
                for (int j = 0; j < xmlNodeList.Count; j++)
                {                    
                    XmlNode xmlNode = xmlNodeList[j];
                    XmlAttributeCollection attributes = xmlNode.Attributes;
                    for (int i = 0; i < attributes.Count; i++)
                    {
                        if (attributes.Item(i).Name == strAttribute)
                        {
                            xmlNodeValues[j] = attributes.Item(i).Value;
                            break;
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                throw ex;
            }

            return xmlNodeValues;


        }

        /// <summary>
        /// get the attribute value of a node ,return the value of the first go through node of the tempNode
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        /// <returns>string</returns>
        public string[] GetXmlNodesValueStartwith(string strNode, string getAttr, string accordAttr, string prefix)
        {
            string[] xmlNodeValues;
            try
            {
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes(strNode + "[starts-with(translate(@" + accordAttr + @", 'abcdefghijklmnopqrstuvwxyz','ABCDEFGHIJKLMNOPQRSTUVWXYZ')" + ", translate('" + prefix + @"', 'abcdefghijklmnopqrstuvwxyz','ABCDEFGHIJKLMNOPQRSTUVWXYZ'))]");
                xmlNodeValues = new string[xmlNodeList.Count];//数组大小
                for (int j = 0; j < xmlNodeList.Count; j++)
                {
                    XmlNode xmlNode = xmlNodeList[j];
                    XmlAttributeCollection attributes = xmlNode.Attributes;
                    for (int i = 0; i < attributes.Count; i++)
                    {
                        if (attributes.Item(i).Name == getAttr)
                        {
                            xmlNodeValues[j] = attributes.Item(i).Value;
                            break;
                        }
                    }
                }
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            return xmlNodeValues;
        }

        /// <summary>
        /// get the first go through node of the tempNode
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        /// <returns>string</returns>
        public string GetXmlNodeValue(string strNode)
        {
            string xmlNodeValue = string.Empty;
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(strNode);
                    xmlNodeValue = xmlNode.InnerText.Trim();
            }
            catch (XmlException ex)
            {
                throw ex;
            }
            return xmlNodeValue;
        }

        /// <summary>
        /// get all child nodes count of the tempNode
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        /// <returns>int</returns>
        public int GetChildCount(string strNode)
        {
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(strNode);
                if (xmlNode == null) return 0;
                return xmlNode.ChildNodes.Count;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// set the attribute value of a node
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        /// <param name="tempXmlNodeAttribute">tempXmlNode</param>
        public void SetXmlNodeValue(string xmlNodePath, string xmlNodeValue)
        {
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(xmlNodePath);
                xmlNode.InnerText = xmlNodeValue;
            }
            catch (XmlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// set the attribute value of a node
        /// </summary>
        /// <param name="xmlNodePath">xmlNodePath</param>
        /// <param name="xmlNodeAttribute">xmlNodeAttribute</param>
        /// <param name="xmlNodeAttributeValue">xmlNodeAttributeValue</param>
        public void SetXmlNodeValue(string xmlNodePath, string xmlNodeAttribute, string xmlNodeAttributeValue)
        {
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(xmlNodePath);
                XmlAttributeCollection attributes = xmlNode.Attributes;
                for (int i = 0; i < attributes.Count; i++)
                {
                    if (attributes.Item(i).Name == xmlNodeAttribute)
                    {
                        attributes.Item(i).Value = xmlNodeAttributeValue;
                        break;
                    }
                }
            }
            catch (XmlException ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// get the xmlDocument root node
        /// </summary>
        /// <returns>XmlNode</returns>
        public XmlNode GetXmlRoot()
        {
            return xmlDoc.DocumentElement;
        }

        /// <summary>
        /// add a ParentNode to the root node
        /// </summary>
        /// <param name="ParentNode">该参数不要有斜杠 /</param>
        public void AddParentNode(string parentNode)
        {
            XmlNode root = GetXmlRoot();
            XmlNode subnode = xmlDoc.CreateElement(parentNode);
            root.AppendChild(subnode);
        }

        /// <summary>
        /// add a ChildNode to the tempNon
        /// </summary>
        /// <param name="tempNodePath">该参数不要有斜杠 /</param>
        /// <param name="tempChildNodePath">该参数不要有斜杠 /</param>
        public void AddChildNode(string parentNodePath, string childNodePath)
        {
            XmlNode xn = xmlDoc.SelectSingleNode(parentNodePath);
            XmlNode subnode = xmlDoc.CreateElement(childNodePath);
            xn.AppendChild(subnode);
        }

        /// <summary>
        /// add a new attribute to the nodePath
        /// </summary>
        /// <param name="NodePath">NodePath</param>
        /// <param name="NodeAttribute">NodeAttribute</param>
        public void AddAttribute(string NodePath, string NodeAttribute)
        {
            XmlAttribute addAttr = xmlDoc.CreateAttribute(NodeAttribute);
            XmlNode xn = xmlDoc.SelectSingleNode(NodePath);
            xn.Attributes.Append(addAttr);
        }

        /// <summary>
        /// add a new attribute and the new attribute's value to the nodePath
        /// </summary>
        /// <param name="NodePath">NodePath</param>
        /// <param name="NodeAttribute">NodeAttribute</param>
        public void AddAttribute(string NodePath, string NodeAttribute, string attrValue)
        {
            XmlAttribute addAttr = xmlDoc.CreateAttribute(NodeAttribute);
            addAttr.Value = attrValue;
            XmlNode xn = xmlDoc.SelectSingleNode(NodePath);
            xn.Attributes.Append(addAttr);
        }

        /// <summary>
        /// remove the attribute both name is NodeAttribute and value is NodeAttributeValue 
        /// from the NodePath
        /// </summary>
        /// <param name="NodePath">NodePath</param>
        /// <param name="NodeAttribute">NodeAttribute</param>
        /// <param name="NodeAttributeValue">NodeAttributeValue</param>
        public void DeleteAttribute(string NodePath, string NodeAttribute, string NodeAttributeValue)
        {
            XmlNode xn = xmlDoc.SelectSingleNode(NodePath);
            XmlNodeList childs = xn.ChildNodes;
            foreach (XmlNode child in childs)
            {
                XmlElement element = child as XmlElement;
                if (element != null && element.GetAttribute(NodeAttribute) == NodeAttributeValue)
                {
                    element.RemoveAttribute(NodeAttribute);
                }
            }
        }

        /// <summary>
        /// remove a node that you want
        /// </summary>
        /// <param name="tempXmlNode">tempXmlNode</param>
        public void DeleteXmlNode(string tempXmlNode)
        {
            XmlNode xn = xmlDoc.SelectSingleNode(tempXmlNode);
            xn.ParentNode.RemoveChild(xn);
        }

        /// <summary>
        /// save this xml xmlDocument file that the tempXmlFilePath show 
        /// </summary>
        /// <param name="tempXmlFilePath">tempXmlFilePath</param>
        public void SaveXmlDocument()
        {
            try
            {
                SaveXmlDocument(xmlFilePath);
            }
            catch (XmlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 保存xml的内存解构到实际目录
        /// </summary>
        /// <param name="tempXMLFilePath">tempXMLFilePath</param>
        public void SaveXmlDocument(string tempXMLFilePath)
        {
            try
            {
                xmlDoc.Save(tempXMLFilePath);
            }
            catch (XmlException ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// create a xml file which has a root node only
        /// 通过添加文本流建立一个空最值文档
        /// </summary>
        /// <param name="rootname">the root name</param>
        /// <param name="path">the path of the file you want to save your xml file in</param>
        public static void WriteXmlOnlyRoot(string rootname, string path)
        {
            // 判断这个XML文件是否已经存在。
            if (!System.IO.File.Exists(path))
            {
                string folder = System.IO.Path.GetDirectoryName(path);
                if (folder != "" && !System.IO.Directory.Exists(folder))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
                }
                System.IO.FileStream stream = System.IO.File.Create(path);
                stream.Close();
                System.IO.StreamWriter writer = null;
                try
                {
                    writer = new System.IO.StreamWriter(path);
                    writer.Write("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n" + "<" + rootname + ">\n"
                        + "</" + rootname + ">");
                }
                catch ( System.IO.IOException ex )
                {
                    throw ex;
                }
                finally
                {
                    if (writer != null) { writer.Close(); writer = null; }
                }
            }
        }
        #endregion
    }
}

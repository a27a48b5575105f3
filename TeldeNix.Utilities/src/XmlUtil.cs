/*
 * Wraps one XmlDocument that is loaded from a file, queried and edited with XPath, and saved back.
 * The constructors that take a path, and both LoadFile overloads, record the path and fill the
 * same document, replacing its earlier content. One LoadFile overload first decrypts the file with
 * the TripleDES helper in DES. The getters and setters work on the in-memory document, and nothing
 * reaches disk until SaveXmlDocument runs, by default to the recorded path. WriteXmlOnlyRoot
 * stands apart: it creates a new file holding only a root element.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.IO;
using System.Collections.Generic;
using TeldeNix.Utilities.Encrypt;

namespace TeldeNix.Utilities
{
    public class XmlUtil
    {
        /// <summary>
        /// 定义枚举 枚举值为文件查找类型
        /// </summary>
        public enum enumXmlPathType
        {
            /// <summary>
            /// 绝对路径（暂不使用）
            /// </summary>
            AbsolutePath = 0,
            /// <summary>
            /// 虚拟路径
            /// </summary>
            VirtualPath = 1
        }

        /// <summary>
        /// The path used by SaveXmlDocument(). It is set by the path constructors, by both LoadFile
        /// overloads and by XmlFilePath.
        /// </summary>
        private string xmlFilePath;
        private enumXmlPathType xmlFilePathType;

        /// <summary>
        /// xml文件路径
        /// </summary>
        public string XmlFilePath
        {
            // Write-only. Setting it redirects a later SaveXmlDocument() without reloading the
            // document.
            set { xmlFilePath = value; }
        }

        /// <summary>
        /// xml文件路径类型
        /// </summary>
        public enumXmlPathType XmlFilePathTyp
        {
            // Write-only. It matters only to GetXmlDocument, where both values behave the same.
            set { xmlFilePathType = value; }
        }


        //XmlDocument对象，xml文件
        private XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };




        /// <summary>
        /// Leaves the document empty and no path recorded; call LoadFile, or set XmlFilePath,
        /// before calling SaveXmlDocument().
        /// </summary>
        public XmlUtil()
        { }

        /// <summary>
        /// Loads the file at once. A parse error throws XmlException, and a missing file throws
        /// from XmlDocument.Load.
        /// </summary>
        public XmlUtil(string tempXmlFilePath)
        {

            this.xmlFilePathType = XmlUtil.enumXmlPathType.VirtualPath;
            this.xmlFilePath = tempXmlFilePath;
            this.GetXmlDocument();

        }


        /// <summary>
        /// The file must hold Base64 TripleDES ciphertext made by DES.EncryptString(sKey, sIV,
        /// value) with the same key and IV.
        /// </summary>
        public void LoadFile(string tempXmlFilePath,string sKey,string sIV)
        {
            this.xmlFilePathType = XmlUtil.enumXmlPathType.VirtualPath;
            this.xmlFilePath = tempXmlFilePath;
            string tempXml = "";

            // If the file does not exist, tempXml stays empty and still goes on to decryption and
            // LoadXml; no separate missing-file error is raised here.
            if(System.IO.File.Exists(tempXmlFilePath))
            {
                StreamReader oStreamReader = null;
                try
                {
                    oStreamReader = new System.IO.StreamReader(tempXmlFilePath);
                    tempXml = oStreamReader.ReadToEnd();
                }
                catch
                {
                    throw;      // a file that won't read is not taken as empty
                }
                finally
                {
                    if (oStreamReader != null )
                    {
                        oStreamReader.Close();                    
                    }
                    oStreamReader = null;
                }
            }
            //解密
            string outXml = DES.DecryptString(sKey, sIV, tempXml);
            // LoadXml replaces the document's content. xmlFilePath now names the encrypted file,
            // so a later SaveXmlDocument() writes the document there as plain XML.
            this.xmlDoc.LoadXml(outXml);
        }



        /// <summary>
        /// 重载 构造函数 用于初始化加载xml文件
        /// </summary>
        /// <param name="tempXmlFilePath">要加载的xml文件路径</param>
        /// <param name="tempXmlFilePathType">要加载的xml文件路径类型（XmlCommon.enumXmlPathType.AbsolutePath 为绝对路径）（XmlCommon.enumXmlPathType.VirtualPath 为虚拟路径）</param>
        public XmlUtil(string tempXmlFilePath, enumXmlPathType tempXmlFilePathType)
        {
            this.xmlFilePathType = tempXmlFilePathType;
            this.xmlFilePath = tempXmlFilePath;
            this.GetXmlDocument();
        }

        /// <summary>
        /// Returns true on success and throws on every failure, so it never returns false.
        /// </summary>
        public bool LoadFile(string tempXmlFilePath)
        {
            this.xmlFilePathType = XmlUtil.enumXmlPathType.VirtualPath;
            this.xmlFilePath = tempXmlFilePath;
            try
            {
                this.GetXmlDocument();
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
            return true;
        }

        /// <summary>
        /// 取得xml文档对象
        /// </summary>
        /// <returns></returns>
        private XmlDocument GetXmlDocument()
        {
            // Either branch fills and returns the shared xmlDoc; a path type from outside the enum
            // loads nothing and returns null.
            XmlDocument xmlDocument = null;
            try
            {
                //绝对路径
                if (this.xmlFilePathType == enumXmlPathType.AbsolutePath)
                {
                    xmlDocument = GetXmlDocumentFromFile(this.xmlFilePath);
                }
                //虚拟路径
                else if (this.xmlFilePathType == enumXmlPathType.VirtualPath)
                {
                    xmlDocument = GetXmlDocumentFromFile(this.xmlFilePath);
                }

            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
            return xmlDocument;
        }
        /// <summary>
        /// 由Xmlpath取Xml文档
        /// </summary>
        /// <param name="tempXmlFilePath">xml文件相对路径</param>
        /// <returns>Xml文档对象</returns>
        private XmlDocument GetXmlDocumentFromFile(string tempXmlFilePath)
        {
            //读取文件
            try
            {
                // Load replaces any earlier content of the shared xmlDoc. Because its XmlResolver
                // is null, external references such as a DTD are not fetched.
                xmlDoc.Load(tempXmlFilePath);
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
            return xmlDoc;
        }

        /// <summary>
        /// 取得xml文件节点中的属性值
        /// </summary>
        /// <param name="strNode">节点路径 如："Configure/item[@id='1']"</param>
        /// <param name="strAttribute">要取的属性</param>
        /// <returns>属性值 如果没有找到则返回空字符串</returns>
        public string GetXmlNodeValue(string strNode, string strAttribute)
        {
            string result = "";
            try
            {
                // Only the first match is read: "Configure/item[@id='1']" with "name" returns that
                // item's name attribute. If nothing matches, the node is null, and the
                // NullReferenceException this causes is caught below, so the result stays "".
                XmlNode xmlNode = xmlDoc.SelectSingleNode(strNode);
                XmlAttributeCollection xmlAttrColl = xmlNode.Attributes;
                for (int i = 0; i < xmlAttrColl.Count; i++)
                {
                    if (xmlAttrColl.Item(i).Name == strAttribute)
                    {
                        result = xmlAttrColl.Item(i).Value;
                        break;
                    }
                }
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
            catch (System.NullReferenceException)
            {
            }
            return result;
        }

        /// <summary>
        /// 获取节点集合
        /// </summary>
        /// <param name="strNode">节点路径 如："Configure/item[@id='1']"</param>
        /// <returns></returns>
        public XmlNode GetXmlNode(string strNode)
        {
            try
            {
                // Returns null both when nothing matches and when the XPath is invalid, so callers
                // cannot tell these cases apart.
                return xmlDoc.SelectSingleNode(strNode);

            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// 取得xml文件节点中的属性值(节点为构)
        /// </summary>
        /// <param name="strNode">节点路径</param>
        /// <param name="strAttribute">要取的属性</param>
        /// <returns>属性值 如果没有找到则返回空字符串</returns>
        public string[] GetXmlNodesValue(string strNode, string strAttribute)
        {
            string[] result = null;
            try
            {
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes(strNode);
                // One slot per matching node, in document order. A node without the attribute
                // leaves null in its slot, and no match at all gives an empty array rather than
                // null.
                result = new string[xmlNodeList.Count];

                for (int j = 0; j < xmlNodeList.Count; j++)
                {
                    XmlNode xmlNode = xmlNodeList[j];
                    XmlAttributeCollection xmlAttrColl = xmlNode.Attributes;
                    for (int i = 0; i < xmlAttrColl.Count; i++)
                    {
                        if (xmlAttrColl.Item(i).Name == strAttribute)
                        {
                            result[j] = xmlAttrColl.Item(i).Value;
                            break;
                        }
                    }
                }
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
            return result;
        }
        private string GenReplaceEscape()
        {
            return "";
        }

        /// <summary>
        /// 由属性前匹配取得属性值
        /// </summary>
        /// <param name="strNode">选择路径</param>
        /// <param name="getAttr">获取的属性</param>
        /// <param name="accordAttr">匹配的属性</param>
        /// <param name="prefix">匹配的值</param>
        /// <returns></returns>
        public string[] GetXmlNodesValueStartwith(string strNode, string getAttr, string accordAttr, string prefix)
        {
            List<string> attrs = new List<string>();
            try
            {
                string v = prefix;
                string vUpper = prefix.ToUpper();
                bool isNoAccord = false;
                // An apostrophe would end the quoted XPath literal built below. So the XPath uses
                // only the text before the first apostrophe, and the full prefix is checked in C#
                // instead.
                if (prefix.IndexOf('\'') != -1)
                {
                    v = v.Substring(0, v.IndexOf('\''));
                    isNoAccord = true;
                }
                // translate upper-cases ASCII letters on both sides, so the prefix test ignores
                // case: prefix "ab" matches the values "ABC" and "abx". An empty prefix matches
                // every node at strNode, even nodes that lack accordAttr.
                string xpath = strNode + "[starts-with(translate(@" + accordAttr + ", 'abcdefghijklmnopqrstuvwxyz','ABCDEFGHIJKLMNOPQRSTUVWXYZ'), translate('" +  v + "', 'abcdefghijklmnopqrstuvwxyz','ABCDEFGHIJKLMNOPQRSTUVWXYZ'))]";
                XmlNodeList xmlNodeList = xmlDoc.SelectNodes(xpath);

                
                bool isMatch = false;
                string findattrValue = "";

                for (int j = 0; j < xmlNodeList.Count; j++)
                {
                    XmlNode xmlNode = xmlNodeList[j];
                    XmlAttributeCollection xmlAttrColl = xmlNode.Attributes;

                    isMatch = false;
                    findattrValue = "";

                    // Attributes are visited in document order, and the match check runs after
                    // each one, so the value is added whichever of getAttr and accordAttr comes
                    // first.
                    for (int i = 0; i < xmlAttrColl.Count; i++)
                    {
                        //获取目标结果
                        if (xmlAttrColl.Item(i).Name == getAttr)
                        {
                            findattrValue = xmlAttrColl.Item(i).Value;
                            // Without an apostrophe the XPath filter was already the full test, so
                            // the getAttr value is taken at once.
                            if (!isNoAccord)
                            {
                                attrs.Add(findattrValue);
                                break;
                            }
                        }
                        //匹配
                        if (xmlAttrColl.Item(i).Name == accordAttr)
                            if(xmlAttrColl.Item(i).Value.ToUpper().StartsWith(vUpper))
                                isMatch = true;

                        // With an apostrophe, a value is added only once the full prefix has
                        // matched and a non-empty getAttr has been found. For prefix "O'B", the
                        // XPath selects values starting with "O", and this check keeps "O'Brien"
                        // but drops "Olsen". An empty getAttr value is skipped in this mode.
                        if (isMatch && findattrValue != "")
                        {
                            attrs.Add(findattrValue);
                            break;
                        }
                    }
                }
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
            
            // Nodes without getAttr add nothing, so the array can be shorter than the list of
            // matched nodes.
            return attrs.ToArray();
        }

        /// <summary>
        /// 取得xml子文件节点文本
        /// </summary>
        /// <param name="strNode">节点路径 如："Configure/item[@id='1']"</param>
        /// <returns>文本值 如果没有找到则返回空字符串</returns>
        public string GetXmlNodeValue(string strNode)
        {
            string result = string.Empty;
            try
            {
                // Unlike the attribute overload, a path that matches nothing throws
                // NullReferenceException here instead of returning "". The text of all descendants
                // is joined and then trimmed.
                XmlNode xmlNode = xmlDoc.SelectSingleNode(strNode);
                result = xmlNode.InnerText.Trim();
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
            return result;
        }

        /// <summary>
        /// 取得节点下子节点个数
        /// </summary>
        /// <param name="strNode">节点路径 如："Configure/item[@id='1']"</param>
        /// <returns>int</returns>
        public int GetChildCount(string strNode)
        {
            // Returns 0 both for a missing node and for any exception, such as an invalid XPath.
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(strNode);
                if (xmlNode == null) return 0;
                // Counts every child node, text and comments included: <a>x<b/></a> gives 2.
                return xmlNode.ChildNodes.Count;
            }
            catch (Exception ex)
            {
                return 0;
            }

        }

        /// <summary>
        /// 设置xml文件节点中的文本值
        /// </summary>
        /// <param name="xmlNodePath">节点路径 如："Examine/ExaminePapers/ExaminePaper[@ExaminePaperIndex='" + i + "']/PartValue/PartValueItem[@PartValueIndex='1']/PartValueOptions"</param>
        /// <param name="xmlNodeValue">节点的文本值</param>
        public void SetXmlNodeValue(string xmlNodePath, string xmlNodeValue)
        {
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(xmlNodePath);
                // Setting InnerText replaces all children of the node with a single text node, and
                // a path with no match throws NullReferenceException. The change stays in memory
                // until SaveXmlDocument.
                xmlNode.InnerText = xmlNodeValue;
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
        }

        /// <summary>
        /// 设置xml文件节点中的属性值，如果没有找到指定属性值，则不修改
        /// </summary>
        /// <param name="xmlNodePath">节点路径 如："Examine/ExaminePapers/ExaminePaper[@ExaminePaperIndex='" + i + "']/PartValue/PartValueItem[@PartValueIndex='1']/PartValueOptions"</param>
        /// <param name="xmlNodeAttribute">节点的属性</param>
        /// <param name="xmlNodeAttributeValue">节点的属性值</param>
        public void SetXmlNodeValue(string xmlNodePath, string xmlNodeAttribute, string xmlNodeAttributeValue)
        {
            try
            {
                XmlNode xmlNode = xmlDoc.SelectSingleNode(xmlNodePath);
                XmlAttributeCollection xmlAttrColl = xmlNode.Attributes;
                // Only an existing attribute is changed; if the node has none with that name, it
                // is left as it is. A path with no match throws NullReferenceException.
                for (int i = 0; i < xmlAttrColl.Count; i++)
                {
                    if (xmlAttrColl.Item(i).Name == xmlNodeAttribute)
                    {
                        xmlAttrColl.Item(i).Value = xmlNodeAttributeValue;
                        break;
                    }
                }
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
        }

        /// <summary>
        /// 取得XmlRoot
        /// </summary>
        /// <returns>XmlNode</returns>
        public XmlNode GetXmlRoot()
        {
            // Null while the document is empty, so the add methods below need a loaded document.
            return xmlDoc.DocumentElement;
        }

        /// <summary>
        /// 增加父节点
        /// </summary>
        /// <param name="parentNode"></param>
        public void AddParentNode(string parentNode)
        {
            XmlNode root = this.GetXmlRoot();
            XmlNode parentElement = xmlDoc.CreateElement(parentNode);
            // The new element becomes the last child of the root element; it does not become a new
            // parent of existing nodes.
            root.AppendChild(parentElement);
        }

        /// <summary>
        /// 增加节点
        /// </summary>
        /// <param name="parentNodePath"></param>
        /// <param name="childNodePath"></param>
        public void AddChildNode(string parentNodePath, string childNodePath)
        {
            XmlNode xmlNode = xmlDoc.SelectSingleNode(parentNodePath);
            // childNodePath is used as an element name, not as a path. The new element goes under
            // the first match of parentNodePath.
            XmlNode childNode = xmlDoc.CreateElement(childNodePath);
            xmlNode.AppendChild(childNode);
        }

        /// <summary>
        /// 增加XML节点属性
        /// </summary>
        /// <param name="NodePath">节点路径</param>
        /// <param name="NodeAttribute">节点属性</param>
        public void AddAttribute(string NodePath, string NodeAttribute)
        {
            XmlAttribute xmlAttr = xmlDoc.CreateAttribute(NodeAttribute);
            XmlNode xmlNode = xmlDoc.SelectSingleNode(NodePath);
            // Append replaces any attribute of the same name already on the node. This overload
            // leaves the value empty.
            xmlNode.Attributes.Append(xmlAttr);
        }
        public void AddAttribute(string NodePath, string NodeAttribute,string attrValue)
        {
            XmlAttribute xmlAttr = xmlDoc.CreateAttribute(NodeAttribute);
            xmlAttr.Value = attrValue;
            XmlNode xmlNode = xmlDoc.SelectSingleNode(NodePath);
            // Same as the overload above, except that the value is set before appending.
            xmlNode.Attributes.Append(xmlAttr);
        }

        /// <summary>
        /// 删除XML节点属性
        /// </summary>
        /// <param name="NodePath">节点路径</param>
        /// <param name="NodeAttribute">节点属性</param>
        /// <param name="NodeAttributeValue">节点属性值</param>
        public void DeleteAttribute(string NodePath, string NodeAttribute, string NodeAttributeValue)
        {
            // Works on the direct children of the node at NodePath, not on that node itself. It
            // removes NodeAttribute from each child element whose value for it equals
            // NodeAttributeValue. GetAttribute returns "" for a missing attribute, so passing ""
            // also matches children that lack it, where the removal does nothing.
            XmlNodeList nodes = xmlDoc.SelectSingleNode(NodePath).ChildNodes;
            foreach (XmlNode node in nodes)
            {
                XmlElement e = node as XmlElement;
                if (e != null && e.GetAttribute(NodeAttribute) == NodeAttributeValue)
                {
                    e.RemoveAttribute(NodeAttribute);
                }
            }
        }

        /// <summary>
        /// 删除指定节点
        /// </summary>
        /// <param name="tempXmlNode">节点路径 如："Configure/item[@id='1']"</param>
        public void DeleteXmlNode(string tempXmlNode)
        {
            XmlNode xNode = xmlDoc.SelectSingleNode(tempXmlNode);
            // Removes the first matching node along with all its descendants; no match throws
            // NullReferenceException.
            xNode.ParentNode.RemoveChild(xNode);
        }

        /// <summary>
        /// 以当前xml文件对象保存xml文件
        /// </summary>
        public void SaveXmlDocument()
        {
            try
            {
                // Saves to the recorded path, so XmlFilePath or a load must have set it first.
                this.SaveXmlDocument(this.xmlFilePath);
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
        }

        /// <summary>
        /// 根据路径保存xml文件
        /// </summary>
        public void SaveXmlDocument(string tempXMLFilePath)
        {
            try
            {
                // Overwrites the file at that path with the whole in-memory document; xmlFilePath
                // is not changed.
                xmlDoc.Save(tempXMLFilePath);
            }
            catch (System.Xml.XmlException xme)
            {
                throw xme;
            }
        }

        /// <summary>
        /// 创建一个新XML文件  2013-01-10可以创建自定义根结点
        /// </summary>
        /// <param name="rootname">根元素名称</param>
        public static void WriteXmlOnlyRoot(string rootname, string path)
        {
            // An existing file is left untouched, even when it has a different root.
            if (!File.Exists(path))
            {
                string dirName = Path.GetDirectoryName(path);
                // A bare file name has an empty directory part, so the file is created in the
                // current directory.
                if (dirName != "" && !Directory.Exists(dirName))
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                // The file is created and closed at once only so that it exists; the writer below
                // then opens it again to write the content.
                FileStream fs = File.Create(path);
                fs.Close();
                StreamWriter sw = null;
                try
                {
                    sw = new StreamWriter(path);
                    // rootname is written as given: "Config" gives the declaration line, then
                    // <Config> and </Config> on the next two lines.
                    sw.Write("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n" + "<" + rootname + ">\n" + "</" + rootname + ">");
                }
                catch (System.IO.IOException ioe)
                {
                    throw ioe;
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Close();
                        sw = null;
                    }
                }
            }
        }
    }
}

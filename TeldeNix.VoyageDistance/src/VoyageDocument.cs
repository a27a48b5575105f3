/*
 * Draws a voyage table, with an optional map above it, into one white bitmap, then prints,
 * previews or exports that bitmap. Draw is the core: it calls SetChild to indent sub-voyage rows
 * and SetColumns (with cutWidth) to size the columns. drawText wraps each cell and reports how far
 * down it wrote. Print and PrintPreview store the drawn page in prtImage, which Document_PrintPage
 * scales into the printer margins. Export writes either the drawn page as JPEG or the raw table as
 * CSV. All callers share one instance from Instance, so fonts, sizes and the PrintDocument are
 * common state.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace TeldeNix.VoyageDistance
{
	/// <summary>
	/// 简介：该类用于为航线任意距离与航行时间计算出行表打印。
	/// 必需先调用Instance静态方法实例化VoyageDocument类，
	///		并初始化prtTableHeaderFont,prtTableTextFont成员变量
	///	调用Print方法,实现按版面生成Image对象和打印，返回Image对象
	/// </summary>
	public class VoyageDocument
	{
		/// <summary>
		/// Shared instance created on the first Instance call; the constructor is private, so every
		/// caller gets this same object and its settings.
		/// </summary>
		private static VoyageDocument voyageDocument;
		/// <summary>
		/// left and top are the page margins in pixels and width and height the bitmap size; the
		/// table spans width minus twice left, e.g. 827 - 2*10 = 807 with the defaults.
		/// </summary>
		private int left = 10, top = 10, width = 827, height = 1169;
		private int downDistance = 3;//文字向下空隙,应大于等于0
		private int upDistance = 2;//文字向上空隙，小于等于downDistance
		/// <summary>
		/// Vertical space left between the bottom of the map and the title.
		/// </summary>
		public float gap = 20;
		private String logo = "==================Created by Voyage Distance";		
        /// <summary>
        /// Padding added to every measured text width in SetColumns and taken off again in
        /// drawText, so wrapped text keeps this much clear of the column line on its right.
        /// </summary>
        public float edge;
		public Pen pen = new Pen(Brushes.Black,1);
		public String printerName = String.Empty;
		public Font prtTitleFont = new Font("宋体",12);
		public Font prtSubTitleFont = new Font("宋体",10);
		public Font prtTableHeaderFont = new Font("Verdana",8);
		public Font prtTableTextFont = new Font("宋体",9);
		public Font prtLogoFont = new Font("Verdana",12);
		private PrintDocument prtDocument;
		/// <summary>
		/// Page drawn by the last Print or PrintPreview call; Document_PrintPage prints nothing
		/// while it is null.
		/// </summary>
		public Image prtImage;

		private VoyageDocument(){}
		
		public static VoyageDocument Instance() 
		{
			if(voyageDocument==null) 
			{
				voyageDocument = new VoyageDocument();
			}
			return voyageDocument;
		}
		/// <summary> 顶部边距
		/// </summary>
		public int Top
		{
			get{return top;}
			set{top=value;}
		}
		/// <summary> 左侧边距
		/// </summary>
		public int Left
		{
			get{return left;}
			set{left=value;}
		}
		/// <summary> 图片高度
		/// </summary>
		public int Height
		{
			get{return height;}
			set{height=value;}
		}
		/// <summary> 图片宽度
		/// </summary>
		public int Width
		{
			get{return width;}
			set{width = value;}
		}
		/// <summary> 用于打印图片
		/// </summary>
		/// <param name="map"></param>
		/// <param name="tablename"></param>
		/// <param name="disUnit"></param>
		/// <param name="timeUnit"></param>
		/// <param name="columnHeaders"></param>
		/// <param name="tableData"></param>
		/// <returns></returns>
		public bool Print(Image map,string tablename,string disUnit,string timeUnit,string[] columnHeaders,string[][] tableData,int[] childCount)
		{
			if(prtDocument==null) 
			{
				prtDocument=new PrintDocument();
			}
			// The page must be drawn before printing starts, because the PrintPage handler only
			// scales this stored image.
			prtImage = Draw(map,tablename,disUnit,timeUnit,columnHeaders,tableData,childCount);
			prtDocument.PrintPage +=new PrintPageEventHandler(Document_PrintPage);
			prtDocument.PrintController = new StandardPrintController();//Mono's preview leaves its own controller on the document
			try 
			{
				PrintDialog PD=new PrintDialog();
				PD.AllowSomePages=true; //设置允许打印全部或部分
				PD.ShowHelp=false; //不显示帮助按钮
				PD.Document=prtDocument;
				// Cancelling the dialog returns false without printing; the document is disposed
				// only on the success and error paths.
				if(PD.ShowDialog()!=DialogResult.OK) return false;
				prtDocument.Print();
			}
			catch(Exception error) 
			{
				MessageBox.Show(error.Message);
				prtDocument.Dispose();
				return false;
			}
			prtDocument.Dispose();
			return true;
		}
		/// <summary>打印图片
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="ev"></param>
		private void Document_PrintPage(object sender, PrintPageEventArgs ev)
		{
			if (prtImage!=null)
			{
				float x = ev.MarginBounds.X;
				float y = ev.MarginBounds.Y;
				float renderWidth = ev.MarginBounds.Width;
				float renderHight = ev.MarginBounds.Height;
				float W = prtImage.Width;
				float H = prtImage.Height;
				//根据宽高比计算缩放值
				if(W/renderWidth>H/renderHight) 
				{
					W = renderWidth;
					H = prtImage.Height*W/prtImage.Width;
					y = ev.MarginBounds.Y+(ev.MarginBounds.Height-H)/2;
				}
				else
				{
					H = renderHight;
					W = prtImage.Width*H/prtImage.Height;
					x = ev.MarginBounds.X+(ev.MarginBounds.Width-W)/2;
				}
				ev.Graphics.DrawImage(prtImage,x,y,W,H);
			}
		}
		/// <summary>预览
		/// </summary>
		/// <param name="map"></param>
		/// <param name="tablename"></param>
		/// <param name="disUnit"></param>
		/// <param name="timeUnit"></param>
		/// <param name="columnHeaders"></param>
		/// <param name="tableData"></param>
		/// <param name="childCount"></param>
		public void PrintPreview(Image map,string tablename,string disUnit,string timeUnit,string[] columnHeaders,string[][] tableData,int[] childCount)
		{
			if(prtDocument==null) 
			{
				prtDocument=new PrintDocument();
			}
			// Same drawing step as Print; the preview dialog then renders the page by raising
			// PrintPage on this document.
			prtImage = Draw(map,tablename,disUnit,timeUnit,columnHeaders,tableData,childCount);
			prtDocument.PrintPage+=new PrintPageEventHandler(Document_PrintPage);
			prtDocument.PrintController = new StandardPrintController();//Mono's preview would print for real through a print dialog's controller
			try
			{
				PrintPreviewDialog PPD=new PrintPreviewDialog();
				PPD.Document=prtDocument;
				PPD.ShowIcon = false;
				PPD.WindowState = FormWindowState.Maximized;
				PPD.ShowDialog();
			}
			catch (Exception error)
			{
				MessageBox.Show(error.Message);
			}
		}
		/// <summary>页面设置
		/// </summary>
		public void PageSetup()
		{
			if(prtDocument==null) 
			{
				prtDocument=new PrintDocument();
			}
			// Edits the page settings of the same PrintDocument that Print and PrintPreview use,
			// creating it first if needed.
			PageSetupDialog Psetup=new PageSetupDialog();
			Psetup.Document=prtDocument;
			try
			{
				Psetup.ShowDialog();
			}
			catch (Exception error)
			{
				MessageBox.Show(error.Message);
			}
		}
		/// <summary> 导出文件
		/// </summary>
		/// <param name="map"></param>
		/// <param name="tablename"></param>
		/// <param name="columnHeaders"></param>
		/// <param name="tableData"></param>
		/// <param name="disUnit"></param>
		/// <param name="timeUnit"></param>
		/// <returns></returns>
		public bool Export(Image map,string tablename,string[] columnHeaders,int[] childCount,string[][] tableData,string disUnit,string timeUnit)
		{
			try
			{
				// The parameter order differs from Print, with childCount before tableData and the
				// units last. The page is drawn even for CSV output, where it is not used.
				Image image = Draw(map,tablename,disUnit,timeUnit,columnHeaders,tableData,childCount);
				SaveFileDialog sfd= new SaveFileDialog();
				sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				sfd.FileName = tablename;//线路名称		
				sfd.OverwritePrompt = true;
				// A map chooses JPEG output of the drawn page; no map chooses a CSV of the raw
				// table.
				if(map!=null )
				{
					sfd.Filter="JPG(*.jpg)|*.jpg";
				}
				else 
				{
					sfd.Filter="CSV(*.csv)|*.csv";
				}
				if(sfd.ShowDialog()== DialogResult.OK)//Export File
				{
					if(map!=null)
					{
						image.Save(sfd.FileName,ImageFormat.Jpeg);
					}
					else
					{
						// The CSV holds the table name line, then the units line, then the headers
						// each followed by a comma, then one line per row.
						FileStream fs=new FileStream(sfd.FileName,FileMode.Create,FileAccess.Write);
						StreamWriter sw=new StreamWriter(fs,Encoding.GetEncoding("gb2312"));
						sw.WriteLine(tablename);
						sw.WriteLine(disUnit+"  "+timeUnit);
						foreach(string cName in columnHeaders) 
						{
							sw.Write(cName+",");
						}
						sw.Write("\n");
						string cell;
						foreach(string[] row in tableData) 
						{
							cell = string.Empty;
							foreach(string value in row) 
							{
								// Each value is wrapped in double quotes and followed by a comma,
								// so every row ends with a trailing comma.
								cell += "\""+value+"\",";
							}
							sw.WriteLine(cell);
						}
						// The spacing and logo are appended only when there is at least one data
						// row.
						if(tableData.Length>0) 
						{
							sw.WriteLine("\n\n\n");
							sw.WriteLine(logo);
						}
						sw.Close();
					}
					return true;
				}
				else 
				{
					return false;
				}
			}
			catch (Exception error)
			{
				throw error;
			}
		}
		/// <summary>
		/// Saves the map as given, with no table drawn, under a default file name; returns false if
		/// the dialog is cancelled.
		/// </summary>
		public bool Export(Image map)
		{
			//选择保存的文件
			SaveFileDialog sfd= new SaveFileDialog();
			sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			sfd.FileName = "My Voyage";
			sfd.OverwritePrompt = true;
			sfd.Filter="JPG(*.jpg)|*.jpg";
			bool ret;
			if(sfd.ShowDialog()== DialogResult.OK)//Export File
			{
				try 
				{
					map.Save(sfd.FileName);
					ret = true;
				}
				catch (Exception error)
				{
					throw error;
				}

			}
			else ret = false;
			return ret;
		}
		/// <summary>
		/// 計算列寬
		/// </summary>
		/// <param name="columnHeaders"></param>
		/// <param name="tableData"></param>
		/// <param name="tableWidth"></param>
		/// <param name="g"></param>
		/// <returns></returns>
		private float[] SetColumns(string[] columnHeaders,string[][] tableData,float tableWidth,Graphics g)
		{
			// Column width is the widest of the header (in the header font) and every cell (in the
			// text font), each plus edge. The result is then stretched or shrunk to tableWidth.
			float all= 0;
			float diff = 0;
			float[] colHeaderWidth = new float[columnHeaders.Length];
			float[] colWidth = new float[columnHeaders.Length];

			//求出每列最大宽度数值
			for(int i=0;i<columnHeaders.Length;i++)
			{
				colHeaderWidth[i] = g.MeasureString(columnHeaders[i],prtTableHeaderFont).Width+edge;
				colWidth[i] = colHeaderWidth[i];
				float w;
				foreach(string[] row in tableData) 
				{
					DateTime date;
					// A cell that parses as a date is measured as its short date string instead of
					// its raw text.
					if(DateTime.TryParse(row[i],out date)) 
					{//日期显示不完全的解决办法,需根据内容的多少来决定列的宽度！
						SizeF size = g.MeasureString(date.ToShortDateString(),prtTableTextFont);
						w = size.Width+edge;
					}
					else 
					{
						w = g.MeasureString(row[i],prtTableTextFont).Width+edge;
					}
					if(w>colWidth[i]) colWidth[i] = w;
				}
				all += colWidth[i];
			}
			// Spare width is shared evenly. Example: 4 columns totalling 607 in a 807 table get
			// 200/4 = 50 extra each.
			if(all<=tableWidth)//求出剩余空间（出行表将平均分配增加每列的宽度）
			{//不能充满团定宽度则扩大字段宽度
				diff = tableWidth-all;
				for(int k=0;k<colWidth.Length;k++)
				{
					colWidth[k] += diff/columnHeaders.Length;
				}
			}
			else  
			{
				diff = all-tableWidth;
				cutWidth(colWidth,colHeaderWidth,diff);
			}
			return colWidth;
		}
		/// <summary>将出行表的列进行缩小，缩小到不影响列表头的显示
		/// </summary>
		/// <param name="colWidth"></param>
		/// <param name="colHeaderWidth"></param>
		/// <param name="diff"></param>
		private void cutWidth(float[] colWidth,float[] colHeaderWidth,float diff) 
		{
			// Repeatedly takes the widest column (the first one on ties) and shrinks it toward its
			// header width until diff is used up. Example: widths {300,200}, headers {50,60}, diff
			// 300: column 0 drops to 50 (diff 50 left), then column 1 drops to 150.
			float w;
			while(diff>0) 
			{
				int index = 0;
				for(int i=0;i<colWidth.Length;i++) 
				{
					if(colWidth[i]>colWidth[index]) index = i;
				}
				w = colWidth[index]-colHeaderWidth[index];
				// The widest column already sits at its header width, so no column can shrink
				// further; the leftover excess stays and the table ends up wider than requested.
				if(w<=0) break;
				if(diff>w) 
				{
					colWidth[index] = colHeaderWidth[index];
					diff -= w;
				}
				else
				{
					colWidth[index] -= diff;
					diff = 0;
				}
			}
		}
		/// <summary>
		/// 如果text超长则自动换行
		/// </summary>
		/// <param name="startx"></param>
		/// <param name="starty"></param>
		/// <param name="textWidth"></param>
		/// <param name="text"></param>
		/// <param name="textFont"></param>
		/// <param name="g"></param>
		/// <returns></returns>
		private float drawText(float startx,float starty, float textWidth,string text,Font textFont,Graphics g)
		{
			// Each pass draws as much of the remaining text as fits on one line. It returns the
			// top y of the last line drawn, not the line below, so callers add one font height
			// plus downDistance. Empty text draws nothing and returns starty unchanged.
			textWidth -= edge;
			while(text.Length>0) 
			{
				int mutiLen = text.Length;
				bool isMuti = false;
				SizeF size = g.MeasureString(text.Substring(0,mutiLen),textFont);
				float tw = size.Width;
				// Drops one character at a time until the prefix fits; isMuti records that the
				// text had to be cut.
				while(tw>textWidth) 
				{
					tw = g.MeasureString(text.Substring(0,mutiLen=mutiLen-1),textFont).Width;
					if(!isMuti) isMuti = true;
				}
				int spaceLen = mutiLen;
				// When the text was cut and the fitted part holds a space, the break moves back to
				// just after the last space so words are not split.
				if(isMuti&&(text.Substring(0,mutiLen).Contains(" "))) 
				{
					for(int i=mutiLen;i>1;i--) 
					{
						if(text[i]==' ')
						{
							spaceLen = i+1;break;
						}
					}
				}
				g.DrawString(text.Substring(0,spaceLen),textFont,Brushes.Black,startx,starty);
				if(text.Length>spaceLen) 
				{
					text = text.Substring(spaceLen);
					// Each wrapped line moves down by the font height plus downDistance.
					starty += textFont.Height+downDistance;
				}
				else text = string.Empty;
			}
			//返回下一行文字纵向绘制坐标
			return starty;
		}
		/// <summary>
		/// 绘制表装饰
		/// </summary>
		/// <param name="map"></param>
		/// <param name="tablename"></param>
		/// <param name="disUnit"></param>
		/// <param name="timeUnit"></param>
		/// <param name="columnHeaders"></param>
		/// <param name="tableData"></param>
		/// <returns></returns>
		public Image Draw(Image map,string tablename,string disUnit,string timeUnit,string[] columnHeaders,string[][] tableData,int[] childCount)
		{
			// Layout runs top to bottom with y as the cursor: map scaled to the table width,
			// title, units line, header row, data rows, column lines, then the logo.
			Image pic = new Bitmap(width,height); 
			float tableWidth = width-left*2,x=left,y=top;
			Graphics g = Graphics.FromImage(pic);
			g.Clear(Color.White);
			if(map!=null) 
			{//绘制图片
				float imgWidth = width-left*2;
				float imgHeight = map.Height * imgWidth/map.Width;
				g.DrawImage(map,left,y,imgWidth,imgHeight);
				y += imgHeight+gap;
			}
			//绘制线路名称
			y = drawText(left,y,tableWidth,tablename,prtTitleFont,g)+prtTitleFont.Height+downDistance;
			//绘制航行距离、航行时间单位
			y = drawText(left,y,tableWidth,disUnit+" "+timeUnit,prtSubTitleFont,g)+prtSubTitleFont.Height+downDistance;
			// Indentation is applied before column sizing so the added spaces count toward the
			// widths.
			string[][] newData = SetChild(tableData,childCount);
			// Top of the table, kept so the vertical lines drawn at the end span from here to the
			// last row line.
			float topY = y;//画表格外框要根据
			//求出每列最大宽度数值
			float[] colWidth = SetColumns(columnHeaders,newData,tableWidth,g);			
			//绘制第一条划线
			g.DrawLine(pen,left,y,left+tableWidth,y);
			y += upDistance;
			// The tallest cell in a row sets where the next row begins, because any cell may wrap
			// onto several lines.
			float maxy = y;//本次绘制最大的y坐标，用于为下次绘制提供y坐标
			for(int j=0; j<columnHeaders.Length; j++)
			{
				float tmpy = drawText(x,y,colWidth[j],columnHeaders[j],prtTableHeaderFont,g);
				x+=colWidth[j];
				if(tmpy>maxy) maxy=tmpy;
			}
			y = maxy+prtTableHeaderFont.Height+downDistance;
			//绘制标题列下的划线
			g.DrawLine(pen,left,y,left+tableWidth,y);
			//绘制其他行信息
			for(int i=0;i<newData.Length;i++)
			{
				x = left;y+=upDistance;maxy=y;
				for(int j=0; j<columnHeaders.Length; j++)
				{
					float tmpy = drawText(x,y,colWidth[j],newData[i][j],prtTableTextFont,g);
					x+=colWidth[j];
					if(tmpy>maxy) maxy=tmpy;
				}
				//求出本行最大的y坐标，以便为下次绘制提供开始坐标
				y = maxy + prtTableTextFont.Height +downDistance;
				//绘制本行底部的划线
				g.DrawLine(pen,left,y,left+tableWidth,y);
			}
			//绘制本表的四个边框
			x = left;
			// Vertical lines go at the left edge and after each column, so n columns give n+1
			// lines.
			g.DrawLine(pen,x,topY,x,y);
			for(int i=0;i<columnHeaders.Length;i++)
			{
				x+=colWidth[i];
				g.DrawLine(pen,x,topY,x,y);
			}
			// The logo is right-aligned by subtracting its measured width from the table's right
			// edge.
			y = drawText(left+tableWidth-g.MeasureString(logo,prtLogoFont).Width,
				y,
				tableWidth,
				logo,
				prtLogoFont,
				g)+prtTitleFont.Height+downDistance;
			return pic;
		}
		private string[][] SetChild(string[][] tableData, int[] childCount) 
		{
			// Each childCount entry covers one parent row, left unchanged, followed by that many
			// child rows. The child rows are copied before their first cell is indented, so
			// tableData keeps its own rows. Example: childCount {2,1} over 5 rows indents rows 1,
			// 2 and 4.
			int i = 0,j = 0;
			string[][] newData = (string[][])tableData.Clone();
			while(j<childCount.Length&&i<newData.Length) 
			{
				i++;
				for(int k=0;k<childCount[j];k++) 
				{
					newData[i+k] = (string[])tableData[i+k].Clone();
					newData[i+k][0] = "  "+tableData[i+k][0];//在某一区间子航次序号前添加缩进空间
				}
				i += childCount[j++];
			}
			return newData;
		}
	}
}

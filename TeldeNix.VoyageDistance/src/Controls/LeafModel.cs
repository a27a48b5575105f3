/*
 * Tree rows for a voyage plan. Each row wraps a PortData kept in the node's Tag and exposes raw
 * values plus _disp strings for display, which show the unset markers decimal.MinValue,
 * DateTime.MinValue and int.MinValue as empty text. Edits on a port row recompute its derived
 * values: sea days from distance, weather and speed, and departure from arrival plus port days.
 * The row then reports its Seq to the PlanVoyageModel reached through FindModel. The result row
 * holds totals and notifies the model when its distance or departure changes. Values are stored in
 * PortData's own units, and the display getters and setters convert to and from the units in
 * SystemConfigure.
 */
using System;
using System.Windows.Forms;
using Aga.Controls.Tree;
using TeldeNix.VoyageDistance.Configure.Port;
using TeldeNix.VoyageDistance.Utils;
using TeldeNix.VoyageDistance.Configure.Systems;
using TeldeNix.Utilities;

namespace TeldeNix.VoyageDistance.Controls
{
	/// <summary>
	/// 节点基类
	/// </summary>
	public abstract class BaseRow:BaseNode
	{
		#region just get
		public bool IsEmpty
		{
			get	{return Data.IsEmpty;}
		}
		public bool IsStart
		{
			get	
			{
				// Sequence numbers start at 1 for the first port; the result row always reports
				// int.MinValue, so it is never the start.
				if(Seq!=1)
					return false;
				return true;
			}
		}
		public bool IsLast
		{
			get
			{
				// True when Seq equals the parent's node count minus one; with five child nodes,
				// the row with Seq 4 is last.
				if(Seq!=Parent.Nodes.Count-1)
					return false;
				return true;
			}
		}
		#endregion

		#region define directly
		/// <summary>
		/// 所在单元格数据对象
		/// </summary>
		public PortData Data
		{
			// The row's data lives in the node's Tag, so Tag must hold a PortData; the
			// constructors put a new one there.
			get {return (PortData)Tag;}
			set {Tag=value;}
		}
		/// <summary>
		/// 序号[改变后，相应修改到达、离开时间]
		/// </summary>
		public override int Seq
		{
			get{return _seq;}
			set
			{
				// Setting the same number again does nothing, and rows with no port keep their
				// times. A row that becomes first starts at the model's common departure and
				// leaves after its port days; any other row has both times reset to
				// DateTime.MinValue, which the display getters show as blank. Writes go to Data
				// directly, so no change events fire here.
				if(_seq!=value)
				{
					_seq=value;
					if(!Data.IsEmpty)
						if(IsStart)
							{
								Data.Arrival=((PlanVoyageModel)FindModel()).ComDeparture;
								Data.Departure=DateUtil.Add(((PlanVoyageModel)FindModel()).ComDeparture,PortData.OrgUnitTime,(double)PortDays);
							}
						else 
							{
								Data.Arrival=DateTime.MinValue;
								Data.Departure=DateTime.MinValue;
							}
				}
			}
		}
		/// <summary>
		/// 查看用的序列数
		/// </summary>
		public string Seq_disp
		{
			get
			{
				// int.MinValue marks a row without a sequence, such as the result row, and shows
				// as blank.
				if(Seq!=int.MinValue)
					return Seq.ToString();
				return "";
			}
		}
		/// <summary>
		/// 港口ID
		/// </summary>
		public string Id
		{
			get	{return Data.Id;}
			set
			{
				if(Data.Id!=value)
				{
					PlanVoyageModel planVoyageModel=(PlanVoyageModel)FindModel();
					// A non-empty id is taken only if the model knows the port, and IsPortExist
					// may hand back the port object to use. An unknown id leaves the row as it
					// was. On success the old port is withdrawn from the model, the new port is
					// stored, Init resets the row's values from the model's common settings, and
					// the model is told of the new port.
					if (value!="")
					{
						Configure.Port.Port port=new Configure.Port.Port(value);
						if (planVoyageModel.IsPortExist(ref port))
						{							
							if(Data.Id!="")
								planVoyageModel.OnRemovePort(Data.Id);
							Data.Port_disp = port;
							Init();
							planVoyageModel.OnSetPort(port);
						}

					}
					else
					{
						// Clearing the id withdraws the old port from the model and leaves the row
						// with no port.
						if (Data.Id!="")
							planVoyageModel.OnRemovePort(Data.Id);
						Data.Port_disp=null;
					}
				}
			}
		}
		/// <summary>
		/// 位置
		/// </summary>
		public string Location
		{
			get {return String.Format("{0},{1}",Data.X,Data.Y);}
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get {return Data.Name;}
		}
		/// <summary>
		/// 港口对象
		/// </summary>
		/// <remarks>功能和设置港口ID用一个公用程序段</remarks>
		public Configure.Port.Port Port_disp
		{
			get
			{
				return Data.Port_disp;
			}
			set
			{
				// Routes through the Id setter so both paths share the same model checks; null
				// clears the row.
				if(value!=null)
					Id=value.Id;
				else
					Id="";
			}
		}
		/// <summary>
		/// 距离
		/// </summary>
		public virtual decimal Distance
		{
			get {return Data.Distance;}
			set {Data.Distance=value;}
		}
		/// <summary>
		/// 查看用的距离
		/// </summary>
		public string Distance_disp
		{
			get
			{
				// Hidden for the first row, whose distance Init sets to 0, and for the unset
				// marker; the stored distance is converted from PortData's unit to the configured
				// one.
				if(!Distance.Equals(decimal.MinValue)&&Seq!=1)
					return UnitUtil.Convert(PortData.OrgUnitLong,Distance,SystemConfigure.Instance().UnitLong).ToString(Constants.DF_DISTANCE);
				else
					return "";
			}
		}
		/// <summary>
		/// 气象系数
		/// </summary>
		public virtual decimal Weather
		{
			get {return Data.Weather;}
			set {Data.Weather=value;}
		}
		/// <summary>
		/// 查看用的气象系数
		/// </summary>
		public string Weather_disp
		{
			get
			{
				if(!Weather.Equals(decimal.MinValue) && Seq > 1)
					return String.Format(Weather.Equals(0m)?"{0:N0}%":"{0:N1}%",Weather);
				return "";
			}
			set
			{
				// Accepts text with or without a trailing percent sign, and text that does not
				// parse is ignored. A value equal to the current one returns before clamping;
				// others are clamped to 0..99, so "150%" stores 99 and "-5" stores 0. On a PortRow
				// the store goes through the override, which may recompute sea days.
				string text=value.TrimEnd('%');
				try
				{
					decimal num=decimal.Parse(text);
					if(Weather.Equals(num))
						return;
					if(num<0)
						num=0;
					else if(num>=100)
						num=99;
					Weather=num;
				}
				catch
				{}
			}
		}
		/// <summary>
		/// 航速
		/// </summary>
		public virtual decimal Speed
		{
			get	{return Data.Speed;}
			set	{Data.Speed=value;}
		}
		/// <summary>
		/// 查看用的航速
		/// </summary>
		public string Speed_disp
		{
			get
			{
                if (!Speed.Equals(decimal.MinValue))
					return Speed.ToString("N2");
				return "";
			}
			set
			{
				// Text that is not a number, or a speed of zero or less, is ignored and the old
				// value stays, as for the common speed, so GetSeaDays never divides by zero.
				decimal num;
				if(decimal.TryParse(value,out num)&&num>0)
					Speed=num;
			}
		}
		/// <summary>
		/// 航行天数
		/// </summary>
		public virtual decimal SeaDays
		{
			get	{return Data.SeaDays;}
			set	{Data.SeaDays=value;}
		}
		/// <summary>
		/// 查看用的航行天数
		/// </summary>
		public string SeaDays_disp
		{
			get
			{
				// Blank on the first row and for the unset marker; otherwise converted from
				// PortData's time unit to the configured one.
				if(!SeaDays.Equals(decimal.MinValue)&&Seq!=1)
					return UnitUtil.Convert(PortData.OrgUnitTime,SeaDays,SystemConfigure.Instance().UnitTime).ToString("N2");
				return "";
			}
		}
		/// <summary>
		/// 在生成只有[用GetDistance]航速后设置每个节点的停泊天数时，要等相应的航行天数先算出来。
		/// </summary>
		public virtual decimal PortDays
		{
			get	{return Data.PortDays;}
			set	{Data.PortDays=value;}
		}
		/// <summary>
		/// 查看用的停泊天数
		/// </summary>
		public string PortDays_disp
		{
			get
			{
				if(!PortDays.Equals(decimal.MinValue))
					return UnitUtil.Convert(PortData.OrgUnitTime,PortDays,SystemConfigure.Instance().UnitTime).ToString("N2");
				return "";
			}
			set
			{
                // Accepts any non-negative number, plus the exact text "-0.1". Input is in the
                // configured time unit and is converted back to PortData's unit before storing.
                // The model hears of it only when the stored value changed; other text shows an
                // error box and keeps the old value.
                if (((StringUtils.IsNumber(value) == true)
                    && (decimal.Parse(value) >= 0)) || value == "-0.1")
                {
				    decimal old=PortDays;
				    PortDays=UnitUtil.Convert(SystemConfigure.Instance().UnitTime,decimal.Parse(value),PortData.OrgUnitTime);
                    //若发生改变
                    if (PortDays != old)
                        ((PlanVoyageModel)FindModel()).OnPortDaysChange(Seq);
                }
                else
                {
                    MessageBox.Show("您输入的不是一个有效的数字。", "日期输入错误");
                }
			}
		}
		/// <summary>
		/// 停泊费用
		/// </summary>
		public virtual decimal PortCharge
		{
			get	{return Data.PortCharge;}
			set	{Data.PortCharge=value;}
		}
		/// <summary>
		/// 查看用的停泊费用
		/// </summary>
		public string PortCharge_disp
		{
			get
			{
				if(!PortCharge.Equals(decimal.MinValue))
					return PortCharge.ToString("N2");
				return "";
			}
			set
			{
                // Same check as for port days, but charges are stored as typed, with no unit
                // conversion.
                if (((StringUtils.IsNumber(value) == true) 
                    && (decimal.Parse(value) >= 0)) 
                    || value == "-0.1")
                {
				    decimal old=PortCharge;
				    PortCharge=decimal.Parse(value);
                    //若发生改变
                    if (PortCharge != old)
                        ((PlanVoyageModel)FindModel()).OnPortChargeChange(Seq);
                }
                else
                {
                    MessageBox.Show("您输入的不是一个有效的数字。", "日期输入错误");
                }
			}
		}
		/// <summary>
		/// 抵达时间
		/// </summary>
		public virtual DateTime Arrival
		{
			get	{return Data.Arrival;}
			set	{Data.Arrival=value;}
		}
		/// <summary>
		/// 查看用的抵达时间
		/// </summary>
		public string Arrival_disp
		{
			get
			{
				// Shown in the short general date-time format; DateTime.MinValue means the time is
				// unset.
				if(!Arrival.Equals(DateTime.MinValue))
					return Arrival.ToString("g");
				return "";
			}
		}
		/// <summary>
		/// 离开时间
		/// </summary>
		public virtual DateTime Departure
		{
			get	{return Data.Departure;}
			set	{Data.Departure=value;}
		}
		/// <summary>
		/// 查看用的离开时间
		/// </summary>
		public string Departure_disp
		{
			get
			{
				if(!Departure.Equals(DateTime.MinValue))
					return Departure.ToString("g");
				return "";
			}
		}
		#endregion

		/// <summary>
		/// 构造函数
		/// </summary>
		public BaseRow()
		{
			// Every row starts with an empty PortData, so Data is not null after construction.
			Data=new PortData();
		}
		/// <summary>
		/// 构造函数：指定父节点
		/// </summary>
		/// <param name="parent">BaseRow</param>
		public BaseRow(BaseRow parent):this()
		{
			Parent=parent;
		}
		public BaseRow(decimal distance,decimal seadays,decimal portdays,BaseRow parent):this(parent)
		{
			// Written straight to Data, bypassing subclass setters, so no model events fire while
			// a row is built.
			Data.Distance=distance;
			Data.SeaDays=seadays;
			Data.PortDays=portdays;
		}
		#region define members
		/// <summary>
		/// 从父节点指定气象系统、航速、到达时间、离开时间、航行天数
		/// </summary>
		protected void Init()
		{
			// Uses the parent's model, so Parent must be set. Weather and speed come from the
			// model's common values, and days and charge start at zero. The first row also arrives
			// and leaves at the common departure with no distance; its Arrival goes through the
			// virtual setter so a subclass can react.
			PlanVoyageModel model=((PlanVoyageModel)Parent.FindModel());
			Data.Weather=model.ComWeather;
			Data.Speed=model.ComSpeed;
			Data.SeaDays=0;
			Data.PortDays=0;
			Data.PortCharge=0;
			if(Seq==1)
			{
				Arrival=model.ComDeparture;
				Data.Departure=model.ComDeparture;
				Data.Distance=0;
			}
		}
		protected void Clear()
		{

		}
		/// <summary>
		/// 计算节点相应的航行天数
		/// </summary>
		/// <returns>decimal</returns>
		public decimal GetSeaDays()
		{
			// An unset distance yields zero sea days.
			if(Distance.Equals(decimal.MinValue))
				return 0;
			// Sea days are distance divided by effective speed, where weather cuts speed by its
			// percentage. Example: 1200 over (1-20/100)*15 gives 1200/12 = 100. Speed_disp takes
			// only speeds above zero and Weather_disp caps input at 99, so the divisor stays
			// above zero.
			return  Distance/((1-Weather/100)*Speed);
		}
		/// <summary>
		/// 计算节点的离开时间
		/// </summary>
		/// <returns>DateTime</returns>
		public DateTime GetDeparture()
		{
			// Arrival plus port days, counted in PortData's time unit.
			return DateUtil.Add(Arrival,PortData.OrgUnitTime,(double)PortDays);
		}

		public override string ToString()
		{
			return Name;
		}
		#endregion		
	}
	/// <summary>
	/// 根节点
	/// </summary>
	public class RootRow:BaseRow
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public RootRow()
		{}
		/// <summary>
		/// Node型，表示非叶结点
		/// </summary>
		public override bool IsLeaf
		{
			// The root only holds the other rows and saves nothing.
			get	{return false;}
		}
		public override void Save(XmlUtil xmlUtil)
		{
			//nothing
		}
	}
	/// <summary>
	/// 端口
	/// </summary>
	public class PortRow:BaseRow
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="parent">BaseRow</param>
		public PortRow(BaseRow parent):base(parent)
		{}
		/// <summary>
		/// Leaf型，表示叶子节点
		/// </summary>
		public override bool IsLeaf
		{
			get	{return true;}
		}
		/// <summary>
		/// 改变距离后，计算节点上的航行天数
		/// </summary>
		public override decimal Distance
		{
			set
			{
				// Sea days are recomputed only on a real change and only while the model reports
				// HasGetDistance; the new sea days then notify the model.
				if(Distance!=value)
				{
					base.Distance=value;
					if(((PlanVoyageModel)FindModel()).HasGetDistance)
						SeaDays=GetSeaDays();
				}
			}
		}
		/// <summary>
		/// 改变气象系数后，计算节点上的航行天数
		/// </summary>
		public override decimal Weather
		{
			set
			{
				// Same rule as Distance: only a real change, and only while the model has
				// distances.
				if(Weather!=value)
				{
					base.Weather=value;
					if(((PlanVoyageModel)FindModel()).HasGetDistance)
						SeaDays=GetSeaDays();
				}
			}
		}
		/// <summary>
		/// 改变航速后，计算节点上的航行天数
		/// </summary>
		public override decimal Speed
		{
			set
			{
				if(Speed!=value)
				{
					base.Speed=value;
					if(((PlanVoyageModel)FindModel()).HasGetDistance)
						SeaDays=GetSeaDays();
				}
			}
		}
		/// <summary>
		/// 改变航行天数后，改变所有的预定费用
		/// </summary>
		public override decimal SeaDays
		{
			set
			{
				// Reported to the model on every set, changed or not.
				base.SeaDays=value;
				((PlanVoyageModel)FindModel()).OnSeaDaysChange(Seq);
			}
		}
		public override decimal PortDays
		{
			set
			{
				// With distances in place, departure is recomputed from arrival and the new port
				// days before the model is told.
				base.PortDays=value;//改变泊港天数后，计算节点的离开时间
				if(((PlanVoyageModel)FindModel()).HasGetDistance)
				{
					Departure=GetDeparture();
					((PlanVoyageModel)FindModel()).OnPortDaysChange(Seq);
				}
			}
		}
		public override DateTime Arrival
		{
			set
			{
				// Departure is recomputed first, and that setter notifies the model, so
				// OnDepartureChange fires before OnArrivalChange.
				base.Arrival=value;
				Departure=DateUtil.Add(Arrival,PortData.OrgUnitTime,(double)PortDays);//改变抵达时间后，计算节点的离开时间
				((PlanVoyageModel)FindModel()).OnArrivalChange(Seq);
			}
		}
		public override DateTime Departure
		{
			set
			{
				// Every departure set is reported with this row's Seq.
				base.Departure=value;
				((PlanVoyageModel)FindModel()).OnDepartureChange(Seq);
			}
		}

		public override void Save(XmlUtil xmlUtil)
		{
		}
	}
	/// <summary>
	/// 航次计算结果
	/// </summary>
	public class ResultRow:BaseRow
	{
		/// <summary>
		/// Only stored here; nothing in this class computes the totals.
		/// </summary>
		decimal _totalDistance;//总距离
		decimal _totalDays;//总天数
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="parent">BaseRow</param>
		public ResultRow(BaseRow parent):base(0,0,0,parent)
		{
		}
				
		/// <summary>
		/// 总距离
		/// </summary>
		public decimal TotalDistance
		{
			get {return _totalDistance;}
			set {_totalDistance=value;}
		}
		/// <summary>
		/// 总航行天数
		/// </summary>
		public decimal TotalDays
		{
			get {return _totalDays;}
			set {_totalDays=value;}
		}		
		public override int Seq
		{
			// Always int.MinValue whatever was set, so the result row shows no sequence and never
			// counts as the start row.
			get	{return int.MinValue;}
			set	{base.Seq=value;}
		}
		/// <summary>
		/// Leaf型，表示叶子节点
		/// </summary>
		public override bool IsLeaf
		{
			get	{return true;}
		}
		public override decimal Distance
		{
			set
			{
				// Every distance set is reported to the model, changed or not.
				base.Distance=value;
				((PlanVoyageModel)FindModel()).OnResultChange();
			}
		}
		public override DateTime Arrival
		{
			set
			{
				base.Arrival=value;
				// Departure is arrival plus summed sea and port days; with sea 3.5 and port 1 it
				// is arrival plus 4.5 in PortData's time unit. Each of these three setters
				// recomputes it.
				Departure=DateUtil.Add(Arrival,PortData.OrgUnitTime,(double)(SeaDays+PortDays));//离开时间=抵达时间＋汇总天数
			}
		}
		public override decimal SeaDays
		{
			set
			{
				base.SeaDays=value;
				Departure=DateUtil.Add(Arrival,PortData.OrgUnitTime,(double)(SeaDays+PortDays));//航行天数改变=离开时间＋汇总天数
			}
		}
		public override decimal PortDays
		{
			set
			{
				base.PortDays=value;
				Departure=DateUtil.Add(Arrival,PortData.OrgUnitTime,(double)(SeaDays+PortDays));//停泊天数改变=离开时间＋汇总天数
			}
		}
		public override DateTime Departure
		{
			set
			{
				// Only a real change reaches the model, so recomputing the same departure from the
				// setters above raises no event.
				if(Departure!=value)
				{
					base.Departure=value;
					((PlanVoyageModel)FindModel()).OnResultChange();
				}
			}
		}

		public override void Save(XmlUtil xmlUtil)
		{
			//nothing
		}
	}
}

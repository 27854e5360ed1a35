// Stand-in for the product's logged-data database (DalleRex.DataBaseLibrary). The database is a
// folder with one sub-folder per site, holding one file per series named
// "<FullDescription>.log.xml", in the XML that frmPrimeCalc writes for manual readings:
// Site(ID) / LoggingFunction(Name, Type, ReadingsType, Interval in seconds, Units) /
// LoggedData(DTG) / d.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using DalleRex.CommonData;
using DalleRex.PlugIn;

namespace DalleRex.DataBaseLibrary
{
	public class DataBase
	{
		private static DataBase s_objOpened;
		private string m_strFolder;
		private ArrayList m_arlNodes = new ArrayList();
		private Hashtable m_htSeries = new Hashtable();

		/// <summary>
		/// Opens the database in the folder; it is the one RecurseLoggedData reads from.
		/// </summary>
		public DataBase(string a_strFolder)
		{
			m_strFolder = a_strFolder;
			Directory.CreateDirectory(a_strFolder);
			foreach (string strSiteFolder in Directory.GetDirectories(a_strFolder))
			{
				PWObject objSite = GetSite(Path.GetFileName(strSiteFolder));
				foreach (string strFile in Directory.GetFiles(strSiteFolder, "*.log.xml"))
				{
					AddSeries(objSite, Load(strFile));
				}
			}
			s_objOpened = this;
		}

		/// <summary>
		/// The sites and the series below them, each site before its series.
		/// </summary>
		public ArrayList Nodes
		{
			get { return m_arlNodes; }
		}

		public LoggingFunction GetLoggingFunction(PWObject a_objNode)
		{
			return (LoggingFunction)m_htSeries[a_objNode];
		}

		/// <summary>
		/// The series node of the site and name, or null.
		/// </summary>
		public PWObject Find(string a_strSite, string a_strName)
		{
			foreach (PWObject objNode in m_arlNodes)
			{
				if (objNode.DataObjectType == ObjectType.LoggingFunction && objNode.Parent.Name == a_strSite && objNode.Name == a_strName)
				{
					return objNode;
				}
			}
			return null;
		}

		/// <summary>
		/// Writes the series into its site's folder, replacing a series of the same name there.
		/// </summary>
		public void Save(LoggingFunction a_objSeries)
		{
			string strFolder = Path.Combine(m_strFolder, a_objSeries.SiteName);
			Directory.CreateDirectory(strFolder);
			XmlTextWriter w = new XmlTextWriter(Path.Combine(strFolder, a_objSeries.FullDescription + ".log.xml"), null);
			w.Formatting = Formatting.Indented;
			w.WriteStartElement("Site");
			w.WriteAttributeString("ID", a_objSeries.SiteName);
			w.WriteAttributeString("Cat", "sitename");
			w.WriteStartElement("LoggingFunction");
			w.WriteAttributeString("Name", a_objSeries.Name);
			w.WriteAttributeString("Type", a_objSeries.Type.ToString());
			w.WriteAttributeString("ReadingsType", a_objSeries.ReadingsType.ToString());
			w.WriteAttributeString("Interval", a_objSeries.DataInterval.TotalSeconds.ToString());
			w.WriteAttributeString("Units", a_objSeries.DataUnits.ToString());
			double dblValue;
			DateTime dtTime;
			bool blnValid = true;
			if (a_objSeries.GetFirstReading(out dblValue, out dtTime, a_objSeries.DataStart))
			{
				do
				{
					if (!LoggingFunction.IsNoValueReading(dblValue))
					{
						w.WriteStartElement("LoggedData");
						w.WriteAttributeString("DTG", dtTime.ToString());
						w.WriteElementString("d", dblValue.ToString());
						w.WriteEndElement();
					}
				}
				while (a_objSeries.GetNextReading(out dblValue, out dtTime, a_objSeries.DataFinish, ref blnValid));
			}
			w.WriteEndElement();
			w.WriteEndElement();
			w.Close();

			PWObject objOld = Find(a_objSeries.SiteName, a_objSeries.Name);
			if (objOld != null)
			{
				m_arlNodes.Remove(objOld);
				m_htSeries.Remove(objOld);
			}
			AddSeries(GetSite(a_objSeries.SiteName), a_objSeries);
		}

		/// <summary>
		/// Sends each series at or below the node to the plug-in as "sentloggeddata", with ArgIn
		/// [LoggingFunction, PWObject].
		/// </summary>
		public static void RecurseLoggedData(IHostBI a_objHost, PWObject a_objNode, string a_strPlugID)
		{
			foreach (PWObject objNode in (ArrayList)s_objOpened.m_arlNodes.Clone())
			{
				if (objNode.DataObjectType == ObjectType.LoggingFunction && (objNode == a_objNode || objNode.Parent == a_objNode))
				{
					ArrayList arlArgs = new ArrayList();
					arlArgs.Add(s_objOpened.m_htSeries[objNode]);
					arlArgs.Add(objNode);
					a_objHost.Execute(new PlugCmd(null, a_strPlugID, "sentloggeddata", arlArgs));
				}
			}
		}

		private static LoggingFunction Load(string a_strFile)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(a_strFile);
			XmlElement xmlFunction = (XmlElement)doc.GetElementsByTagName("LoggingFunction")[0];
			LoggingFunction objSeries = new LoggingFunction();
			objSeries.SiteName = doc.DocumentElement.GetAttribute("ID");
			objSeries.Name = xmlFunction.GetAttribute("Name");
			objSeries.Type = new LoggingFunctionType(LoggingFunctionType.Parse(xmlFunction.GetAttribute("Type")));
			objSeries.ReadingsType = new ReadingsType(ReadingsType.Parse(xmlFunction.GetAttribute("ReadingsType")));
			objSeries.DataInterval = TimeSpan.FromSeconds(Double.Parse(xmlFunction.GetAttribute("Interval")));
			objSeries.DataUnits = new DataUnitsType(DataUnitsType.Parse(xmlFunction.GetAttribute("Units")));
			foreach (XmlElement xmlReading in xmlFunction.GetElementsByTagName("LoggedData"))
			{
				ArrayList arlValue = new ArrayList();
				arlValue.Add(Double.Parse(xmlReading.InnerText));
				objSeries.AddLoggedDataBlock(DateTime.Parse(xmlReading.GetAttribute("DTG")), arlValue, objSeries.DataUnits.DataUnitsEnum);
			}
			return objSeries;
		}

		private PWObject GetSite(string a_strName)
		{
			foreach (PWObject objNode in m_arlNodes)
			{
				if (objNode.DataObjectType == ObjectType.DataSourceRoot && objNode.Name == a_strName)
				{
					return objNode;
				}
			}
			PWObject objSite = new PWObject();
			objSite.Name = a_strName;
			objSite.DataObjectType = ObjectType.DataSourceRoot;
			m_arlNodes.Add(objSite);
			return objSite;
		}

		private void AddSeries(PWObject a_objSite, LoggingFunction a_objSeries)
		{
			PWObject objNode = new PWObject();
			objNode.Name = a_objSeries.Name;
			objNode.Parent = a_objSite;
			objNode.DataObjectType = ObjectType.LoggingFunction;
			objNode.DataStart = a_objSeries.DataStart;
			objNode.DataEnd = a_objSeries.DataFinish;
			m_arlNodes.Add(objNode);
			m_htSeries[objNode] = a_objSeries;
		}
	}
}

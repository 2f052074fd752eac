/*
 * One stage of the timeline data. AppController.LoadXMLData builds a list of these from the Datos
 * XML through XmlSerializer, which maps public properties to elements and needs the public
 * parameterless constructor. IdEtapa is the key that activeEtapaId is compared with, and Hitos is
 * the list that LoadHito searches.
 */
using System.Collections.Generic;

namespace Dorvavan
{
	public class EtapasInfo
	{
	
		private int _IdEtapa;
		private string _Etapa = string.Empty;
		private int _Desde;
		private int _Hasta;
		private string _br = string.Empty;
		private string _en = string.Empty;

		/// <summary>
		/// Not initialized here, so it is null unless the serializer or other code assigns it.
		/// </summary>
		private List<HitosInfo> _Hitos;
	
		public EtapasInfo()
		{}
	
		public int IdEtapa
		{
			get { return _IdEtapa; }
			set {_IdEtapa = value;}
		}
		public string Etapa
		{
			get { return _Etapa; }
			set {_Etapa = value;}
		}
		public int Desde
		{
			get { return _Desde; }
			set {_Desde = value;}
		}
		public int Hasta
		{
			get { return _Hasta; }
			set {_Hasta = value;}
		}
		public string br
		{
			get { return _br; }
			set {_br = value;}
		}
		public string en
		{
			get { return _en; }
			set {_en = value;}
		}
		
		public List<HitosInfo> Hitos
		{	
			get	{ return _Hitos;}
			set {_Hitos = value;}
		}
	  
	}
}

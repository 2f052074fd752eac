/*
 * One entry of a stage's Hitos list, filled by the same XmlSerializer pass that builds EtapasInfo.
 * IdHito is the value LoadHito matches against a deep link. IdEtapa is copied into
 * AppController.activeEtapaId on that path, and FacebookManager places both ids in share links.
 * The remaining fields hold type, timing, text, order, relevance, flags and display strings.
 */
namespace Dorvavan
{
	public class HitosInfo
	{
	
		private int _IdHito;
		private int _IdTipoHito;
		private int _IdEtapa;
		private int _Momento;
		/// <summary>
		/// All string fields start as empty strings, so values missing from the XML read as empty
		/// rather than null.
		/// </summary>
		private string _Titulo = string.Empty;
		private string _Texto = string.Empty;
		private int _Orden;
		private int _Relevancia;
		private bool _TieneContenido;
		private bool _Ejercicio;
		private string _Color = string.Empty;
		private string _Etapa = string.Empty;
		private string _Tipo = string.Empty;

	
		public HitosInfo()
		{}
	
		public int IdHito
		{
			get { return _IdHito; }
			set {_IdHito = value;}
		}
		public int IdTipoHito
		{
			get { return _IdTipoHito; }
			set {_IdTipoHito = value;}
		}
		public int IdEtapa
		{
			get { return _IdEtapa; }
			set {_IdEtapa = value;}
		}
		public int Momento
		{
			get { return _Momento; }
			set {_Momento = value;}
		}
		public string Titulo
		{
			get { return _Titulo; }
			set {_Titulo = value;}
		}
		public string Texto
		{
			get { return _Texto; }
			set {_Texto = value;}
		}
		public int Orden
		{
			get { return _Orden; }
			set {_Orden = value;}
		}
		public int Relevancia
		{
			get { return _Relevancia; }
			set {_Relevancia = value;}
		}
		public bool TieneContenido
		{
			get { return _TieneContenido; }
			set {_TieneContenido = value;}
		}
		
		public bool Ejercicio {
			get { return _Ejercicio; }
			set { _Ejercicio = value; }
		}
		
		public string Color
		{
			get { return _Color; }
			set {_Color = value;}
		}
		public string Etapa
		{
			get { return _Etapa; }
			set {_Etapa = value;}
		}
		public string Tipo
		{
			get { return _Tipo; }
			set {_Tipo = value;}
		}
	}
}

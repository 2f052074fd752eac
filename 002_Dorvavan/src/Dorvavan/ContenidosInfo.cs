/*
 * A property bag for one contenido. It links to a hito through IdHito and carries a type id, an
 * order, Titulo plus separate Titulo_br and Titulo_en strings, and lists of textos, images and
 * citas.
 */
using System.Collections.Generic;

namespace Dorvavan
{
	public class ContenidosInfo
	{
	
		private int _IdContenido;
		private int _IdHito;
		private int _IdTipoContenido;
		/// <summary>
		/// The three title strings start as empty strings, so unset titles read as empty rather
		/// than null.
		/// </summary>
		private string _Titulo = string.Empty;
		private int _Orden;
		private string _Titulo_br = string.Empty;
		private string _Titulo_en = string.Empty;

		/// <summary>
		/// The three lists have no initializer, so they stay null until assigned.
		/// </summary>
		private List<TextosInfo> _Textos;
		private List<ImagenesInfo> _Imagenes;
		private List<CitasBiblicasInfo> _CitasBiblicas;
	
		public ContenidosInfo()
		{}
	
		public int IdContenido
		{
			get { return _IdContenido; }
			set {_IdContenido = value;}
		}
		public int IdHito
		{
			get { return _IdHito; }
			set {_IdHito = value;}
		}
		public int IdTipoContenido
		{
			get { return _IdTipoContenido; }
			set {_IdTipoContenido = value;}
		}
		public string Titulo
		{
			get { return _Titulo; }
			set {_Titulo = value;}
		}
		public int Orden
		{
			get { return _Orden; }
			set {_Orden = value;}
		}
		public string Titulo_br
		{
			get { return _Titulo_br; }
			set {_Titulo_br = value;}
		}
		public string Titulo_en
		{
			get { return _Titulo_en; }
			set {_Titulo_en = value;}
		}
	
		public List<TextosInfo> Textos
		{	
			get	{ return _Textos;}
			set {_Textos = value;}
		}
		
		public List<ImagenesInfo> Imagenes
		{	
			get	{ return _Imagenes;}
			set {_Imagenes = value;}
		}
		public List<CitasBiblicasInfo> CitasBiblicas
		{	
			get	{ return _CitasBiblicas;}
			set {_CitasBiblicas = value;}
		}
	  
	}
}

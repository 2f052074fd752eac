/*
 * A plain texto record with an id, an order and three title strings (TituloTexto, TituloTexto_br,
 * TituloTexto_en), all defaulting to empty so unset titles are never null.
 */
namespace Dorvavan
{
	public class TextosInfo
	{
	
		private int _IdTexto;
		private string _TituloTexto = string.Empty;
		private int _Orden;
		private string _TituloTexto_br = string.Empty;
		private string _TituloTexto_en = string.Empty;
	
		public TextosInfo()
		{}
	
		public int IdTexto
		{
			get { return _IdTexto; }
			set {_IdTexto = value;}
		}
		public string TituloTexto
		{
			get { return _TituloTexto; }
			set {_TituloTexto = value;}
		}
		public int Orden
		{
			get { return _Orden; }
			set {_Orden = value;}
		}
		public string TituloTexto_br
		{
			get { return _TituloTexto_br; }
			set {_TituloTexto_br = value;}
		}
		
		public string TituloTexto_en
		{
			get { return _TituloTexto_en; }
			set {_TituloTexto_en = value;}
		}
	  
	}
}

/*
 * A plain image entry with an id, an image string that defaults to empty, and an Orden value.
 */
namespace Dorvavan
{
	public class ImagenesInfo
	{
	
		private int _IdImagen;
		private string _Imagen = string.Empty;
		private int _Orden;
	
		public ImagenesInfo()
		{}
	
		public int IdImagen
		{
			get { return _IdImagen; }
			set {_IdImagen = value;}
		}
		public string Imagen
		{
			get { return _Imagen; }
			set {_Imagen = value;}
		}
		public int Orden
		{
			get { return _Orden; }
			set {_Orden = value;}
		}
	  
	}
}

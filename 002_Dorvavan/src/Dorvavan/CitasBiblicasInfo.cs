/*
 * A plain record of a cita with an id, its text and an Orden value; the text defaults to an empty
 * string rather than null.
 */
namespace Dorvavan
{
	public class CitasBiblicasInfo
	{
	
		private int _IdCitaBiblica;
		private int _Orden;
		private string _CitaBiblica = string.Empty;

		public CitasBiblicasInfo()
		{}

		public int IdCitaBiblica
		{
			get { return _IdCitaBiblica; }
			set {_IdCitaBiblica = value;}
		}
		public string CitaBiblica
		{
			get { return _CitaBiblica; }
			set {_CitaBiblica = value;}
		}

		public int Orden
		{
			get { return _Orden; }
			set {_Orden = value;}
		}
	  
	}
}

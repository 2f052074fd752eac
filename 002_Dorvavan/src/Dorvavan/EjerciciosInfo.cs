/*
 * Four auto-properties locating an ejercicio by stage, hito and number, plus its title.
 */
namespace Dorvavan
{
	public class EjerciciosInfo
	{
	
		public EjerciciosInfo()
		{}
	
		public int IdEtapa
		{
			get;
			set;
		}
		
		public int IdHito
		{
			get;
			set;
		}
		
		public int Numero
		{
			get;
			set;
		}
		public string Titulo
		{
			get;
			set;
		}
	}
}

/*
 * A plain user record. It holds an id, a Facebook id, name, surname, email, country, province and
 * phone, plus creation and update timestamps, points, talentos and a level id. The string fields
 * have no initializer and stay null until set, and the two DateTime fields default to
 * DateTime.MinValue. Nuevo is a public field, not a property, and starts false.
 */
using System;

namespace Dorvavan
{
	public class UsuariosInfo
	{
	
		private int _IdUsuario;
		private string _IdFacebook;
		private string _Nombre;
		private string _Apellido;
		private string _EMail;
		private string _Pais;
		private string _Provincia;
		private string _Telefono;
		private DateTime _FechaCreacion;
		private int _Puntos;
		private int _Talentos;
		private int _IdNivel;
		private DateTime _FechaActualizacion;
		
		public Boolean Nuevo =false;

	
		public UsuariosInfo()
		{}
	
		public int IdUsuario
		{
			get { return _IdUsuario; }
			set {_IdUsuario = value;}
		}
		public string IdFacebook
		{
			get { return _IdFacebook; }
			set {_IdFacebook = value;}
		}
		public string Nombre
		{
			get { return _Nombre; }
			set {_Nombre = value;}
		}
		public string Apellido
		{
			get { return _Apellido; }
			set {_Apellido = value;}
		}
		public string EMail
		{
			get { return _EMail; }
			set {_EMail = value;}
		}
		public string Pais
		{
			get { return _Pais; }
			set {_Pais = value;}
		}
		public string Provincia
		{
			get { return _Provincia; }
			set {_Provincia = value;}
		}
		public string Telefono
		{
			get { return _Telefono; }
			set {_Telefono = value;}
		}
		public DateTime FechaCreacion
		{
			get { return _FechaCreacion; }
			set {_FechaCreacion = value;}
		}
		public int Puntos
		{
			get { return _Puntos; }
			set {_Puntos = value;}
		}
		public int Talentos
		{
			get { return _Talentos; }
			set {_Talentos = value;}
		}
		public int IdNivel
		{
			get { return _IdNivel; }
			set {_IdNivel = value;}
		}
		public DateTime FechaActualizacion
		{
			get { return _FechaActualizacion; }
			set {_FechaActualizacion = value;}
		}
	  
	}
}

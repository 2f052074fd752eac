using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Login, password reset, dialogs and the internet check, against the web services stand-in.</summary>
public class LoginTests
{
	/// <summary>
	/// Runs when the class is first used; its background thread keeps answering for the rest of the
	/// run.
	/// </summary>
	static readonly string Services = Start();
	/// <summary>
	/// The port was free when probed, and nothing here starts a listener on it, so requests to this
	/// address fail.
	/// </summary>
	static readonly string Down = "http://127.0.0.1:" + WebServices.FreePort();

	static string Start()
	{
		int port = WebServices.FreePort();
		WebServices.Start(port, Path.Combine(AppContext.BaseDirectory, "users.txt"));
		return "http://127.0.0.1:" + port;
	}

	/// <summary>
	/// Two frames after the click give the service reply time to be handled before the next
	/// command.
	/// </summary>
	static string Login(string email, string password)
	{
		return "type Email " + email + ";type Password " + password + ";click LoginButton;frame 2;";
	}

	[Fact]
	public void ActivatedUserLogsInAndTheNextStartSkipsTheLogin()
	{
		// The prefs file is shared by two runs. The first login saves IsLoggedIn=1 there, so the
		// second run starts with the login hidden even though its services are down.
		string prefs = Path.GetTempFileName();
		string output = Game.Run("frame;" + Login("ana@example.com", "secreto") + "show Login;show Anillo;prefs", prefs, "FirstUse=0", Services);
		Assert.StartsWith("Login (inactive)", Game.After(output, "show Login"));
		Assert.StartsWith("Anillo pos", Game.After(output, "show Anillo"));
		Assert.Contains("IsLoggedIn=1", Game.After(output, "prefs"));
		Assert.StartsWith("Login (inactive)", Game.After(Game.Run("show Login", prefs, null, Down), "show Login"));
	}

	[Fact]
	public void RefusedLoginsTellWhy()
	{
		// Three refused logins in order: an empty password, an account not activated, and a wrong
		// password. Their dialogs are matched in that order, and the ring stays inactive.
		string output = Game.Run("frame;" + Login("ana@example.com", "") + Login("beto@example.com", "clave") + Login("ana@example.com", "otra") + "show DialogHolder;show Anillo", null, "FirstUse=0", Services);
		Assert.Matches("Complete el correo y la contraseña.(.|\n)*Su cuenta aún no está activada(.|\n)*El correo o la contraseña no son correctos", Game.After(output, "show DialogHolder"));
		Assert.StartsWith("Anillo (inactive)", Game.After(output, "show Anillo"));
	}

	[Fact]
	public void ServicesDownGiveTheErrorsAndNoConnection()
	{
		// With nothing listening, the login and the password reset both show their errors, and the
		// status check leaves the manager disconnected.
		string output = Game.Run("frame;" + Login("ana@example.com", "secreto") + "click ForgotButton;frame 2;call FacebookManager isConnected;frame 2;show DialogHolder;show FacebookManager", null, "FirstUse=0", Down);
		Assert.Matches("No se pudo validar el usuario(.|\n)*No se pudo enviar el pedido", Game.After(output, "show DialogHolder"));
		Assert.Contains("connected=False", Game.After(output, "show FacebookManager"));
	}

	[Fact]
	public void ForgotPasswordAndRegister()
	{
		// Three reset clicks: with no email, with an email the users file lacks, and with a known
		// one. Each leaves a dialog, so the holder shows three clones.
		string output = Game.Run("frame;click ForgotButton;frame 2;type Email nadie@example.com;click ForgotButton;frame 2;type Email beto@example.com;click ForgotButton;frame 2;show DialogHolder;click RegisterButton", null, "FirstUse=0 LangIndex=2", Services);
		string dialogs = Game.After(output, "show DialogHolder");
		Assert.Matches("Please enter your email to reset your password.(.|\n)*We sent you an email to reset your password.", dialogs);
		Assert.Equal(3, dialogs.Split("(Clone)").Length - 1);
		Assert.Equal("OpenURL: http://app.example/register.aspx\n", Game.After(output, "click RegisterButton"));
	}

	[Fact]
	public void DialogSitsUnderTheHolderAndItsButtonClosesIt()
	{
		// With LangIndex 1 the empty-field message is the Portuguese one. The dialog's Aceptar
		// button removes it by the next frame, leaving the holder empty.
		string output = Game.Run("frame;click LoginButton;show DialogHolder;click Aceptar;frame;show  DialogHolder", null, "FirstUse=0 LangIndex=1");
		Assert.Contains("Dialog-Aceptar(Clone) pos=(0, 0, 0) rot=(0, 0, 0)\n    [DialogListener] enabled=True text=\"Preencha o e-mail e a senha.\" title=\"\"", Game.After(output, "show DialogHolder"));
		Assert.Equal("DialogHolder pos=(0, 0, 0) rot=(0, 0, 0)\n", Game.After(output, "show  DialogHolder"));
	}

	[Fact]
	public void ConnectedWhenTheStatusServiceAnswersOK()
	{
		// The status service answers "OK" on its test path, which the game reports as connected.
		Assert.Contains("connected=True", Game.Run("frame;call FacebookManager isConnected;frame 2;show FacebookManager", null, "FirstUse=0", Services));
	}
}

/// <summary>A dialog's callback: no script asks for an OK_CANCEL dialog, so this one is made here, in this process.</summary>
[Collection("in process")]
public class DialogCallbackTests
{
	static DialogCallbackTests() { InProcess.Setup(); }

	[Fact]
	public void OkCancelDialogTellsItsCallbackWhichButton()
	{
		// The level is loaded first so that a DialogHolder exists to parent the new dialog.
		Player.Load("lvl_00");
		Dialog.result? told = null;
		GameObject window = Dialog.Create("Título", "Texto", Dialog.buttons_types.OK_CANCEL, r => told = r);
		Assert.Equal("DialogHolder", window.transform.parent.name);
		Assert.Equal("Título", window.GetComponent<DialogListener>().title);
		// The click goes through SendMessage, as a button's would. After one frame the callback
		// has CANCEL and the window compares equal to null, as destroyed objects do.
		window.transform.Find("Panel-Dialog/Cancelar").gameObject.SendMessage("OnClick");
		Player.Frame();
		Assert.Equal(Dialog.result.CANCEL, told);
		Assert.True(window == null);
		window = Dialog.Create(string.Empty, "Texto", Dialog.buttons_types.OK_CANCEL, r => told = r);
		window.transform.Find("Panel-Dialog/Aceptar").gameObject.SendMessage("OnClick");
		// The OK result reaches the callback at once, before any frame runs.
		Assert.Equal(Dialog.result.OK, told);
	}
}

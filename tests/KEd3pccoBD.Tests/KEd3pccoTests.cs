/*
 * Gives every xUnit test its own client and in-process server host: the constructor opens the host
 * on a free port and points the client there, and Dispose tears both down. Login, Guardar and Leer
 * wrap the client calls most tests repeat and assert the conversions expected on the way back.
 * Server records sit in a static dictionary, so they outlast a test and a host restart.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using KEd3pccoServer;
using Xunit;

namespace KEd3pccoBD.Tests
{
	// Each test drives KEd3pcco as the COM caller does, against the stand-in server opened on a free port.
	public class KEd3pccoTests : IDisposable
	{
		readonly int puerto;
		ServiceHost host;
		readonly KEd3pcco servidor = new KEd3pcco();
		object datos, ownerData = "o";
		string error;

		public KEd3pccoTests()
		{
			// Port 0 makes the system choose an unused port; stopping the listener frees that
			// number for the host.
			TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
			libre.Start();
			puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
			libre.Stop();
			host = ServidorKactus.AbrirHost(puerto);
			servidor.Set_Appserver("localhost", puerto.ToString());
		}

		public void Dispose()
		{
			servidor.Dispose();
			host.Abort();
		}

		int Login(string usuario)
		{
			return servidor.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
		}

		void Guardar(string proveedor, string registros)
		{
			int errores;
			// The server answers null with ErrorCount 0, so this expects the client to return
			// DBNull.Value instead.
			Assert.Equal(DBNull.Value, servidor.AS_ApplyUpdates(proveedor, Encoding.UTF8.GetBytes(registros), -1, out errores, ref ownerData));
			Assert.Equal(0, errores);
		}

		string Leer(string proveedor, int cuantos, out int recibidos)
		{
			object parametros = DBNull.Value;
			object paquete = servidor.AS_GetRecords(proveedor, cuantos, out recibidos, 0, null, ref parametros, ref ownerData);
			// The server never changes Params, so the empty string is the client's replacement for
			// the DBNull.Value sent.
			Assert.Equal("", parametros);
			return Encoding.UTF8.GetString((byte[])paquete);
		}

		[Fact]
		public void ProgramLogin_RechazaUsuarioVacioYAceptaElValido()
		{
			Assert.Equal(1, Login(""));
			Assert.Equal("Usuario y clave son obligatorios", error);
			Assert.Equal(0, Login("ana"));
			Assert.Equal(new object[] { "ana" }, datos);
			// With the host gone, a failed login is expected as 1, not an exception.
			host.Abort();
			Assert.Equal(1, Login("ana"));
		}

		[Fact]
		public void LeeDatosDelProveedor()
		{
			Login("ana");
			// Each test uses its own provider name because AS_ApplyUpdates appends to the shared
			// list of any existing name.
			Guardar("LECTURA", "1;Ana\n2;Luis\n3;Eva");
			int recibidos;
			Assert.Equal("1;Ana\n2;Luis", Leer("LECTURA", 2, out recibidos));
			Assert.Equal(2, recibidos);
			Assert.Contains("LECTURA", ((string)servidor.AS_GetProviderNames()).Split(','));
			// AS_GetParams answers with the text of its own call and arguments, ownerData "o"
			// included.
			Assert.Equal("AS_GetParams(LECTURA; o)", servidor.AS_GetParams("LECTURA", ref ownerData));
		}

		[Fact]
		public void AS_ApplyUpdates_GuardaLosRegistros()
		{
			Login("ana");
			Guardar("ESCRITURA", "1;Ana\n2;Luis");
			int recibidos;
			Assert.Equal("1;Ana\n2;Luis", Leer("ESCRITURA", -1, out recibidos));
			Assert.Equal(2, recibidos);
		}

		[Fact]
		public void PeticionesAlProveedor()
		{
			Login("ana");
			Assert.Equal("AS_DataRequest(P; )", servidor.AS_DataRequest("P", DBNull.Value));
			Assert.Equal("AS_DataRequest(P; a,b)", servidor.AS_DataRequest("P", new object[] { "a", "b" }));
			Assert.Equal("AS_RowRequest(P; fila; 2; o)", servidor.AS_RowRequest("P", "fila", 2, ref ownerData));
			object parametros = "x";
			servidor.AS_Execute("P", "sql", ref parametros, ref ownerData);
			// AS_Execute sends that text back through ref OwnerData, replacing "o".
			Assert.Equal("AS_Execute(P; sql; x; o)", ownerData);
		}

		[Fact]
		public void Generic_EnviaVacioCuandoEsDBNull()
		{
			Login("ana");
			// The server returns the array's length and echoes it, so expecting 1 and {""} means
			// DBNull.Value should be sent as a one-element array holding an empty string.
			Assert.Equal(1, servidor.Generic(DBNull.Value, out datos));
			Assert.Equal(new object[] { "" }, datos);
			Assert.Equal(2, servidor.Generic(new object[] { "a", 5 }, out datos));
			Assert.Equal(new object[] { "a", 5 }, datos);
		}

		[Fact]
		public void BuscarFechaServidor_DevuelveElReloj()
		{
			Login("ana");
			Assert.InRange(servidor.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
		}

		[Fact]
		public void ActualizarSalidasYBuscarPathProgramaArreglo()
		{
			Login("ana");
			servidor.ActualizarSalidas("PRG01");
			servidor.BuscarPathProgramaArreglo(new object[] { "PRG01", "PRG02" }, "p", "t", "ana", out datos);
			Assert.Equal(new object[] { "PRG01", "PRG02" }, datos);
		}

		[Fact]
		public void AsignaEmpresaYGenerarRMT()
		{
			Login("ana");
			servidor.AsignaEmpresa(new object[] { "01" });
			Assert.Equal(3, servidor.GenerarRMT(new object[] { "a", "b", "c" }));
		}

		[Fact]
		public void EjecutarSQL_DevuelveLaRespuesta()
		{
			Login("ana");
			Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out datos, out error));
			Assert.Equal(new object[] { "select 1" }, datos);
		}

		[Fact]
		public void ProcesarYProgreso()
		{
			Login("ana");
			Assert.Equal(0, servidor.Procesar(new object[] { "p" }, out datos, out error));
			Assert.Equal(new object[] { "p" }, datos);
			Assert.Equal(0, servidor.Progreso(new object[] { 40 }, out datos, out error));
			Assert.Equal(new object[] { 40 }, datos);
		}

		[Fact]
		public void Dispose_CierraElCanal()
		{
			Login("ana");
			servidor.Dispose();
			Assert.Throws<COMException>(() => servidor.BuscarFechaServidor());
		}

		[Fact]
		public void LosErroresDelServidorLleganComoCOMException()
		{
			// Before login the server faults with a message naming ProgramLogin; that text is
			// expected inside a COMException.
			Assert.Contains("ProgramLogin", Assert.Throws<COMException>(() => servidor.Generic(DBNull.Value, out datos)).Message);
			Login("ana");
			int recibidos;
			Assert.Contains("NO_EXISTE", Assert.Throws<COMException>(() => Leer("NO_EXISTE", -1, out recibidos)).Message);
		}

		[Fact]
		public void SesionPerdida_SeReconectaYVuelveAIniciarSesion()
		{
			Login("ana");
			Guardar("RECONEXION", "1;Ana");
			// The restart loses the session, so the reopened server would fault every call but
			// ProgramLogin; the read passes only if the client reconnects and repeats
			// ProgramLogin, and the record survives because the dictionary is static.
			host.Abort();
			host = ServidorKactus.AbrirHost(puerto);
			int recibidos;
			Assert.Equal("1;Ana", Leer("RECONEXION", -1, out recibidos));
			host.Abort();
			host = ServidorKactus.AbrirHost(puerto);
			Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out datos, out error));
			Assert.Equal(new object[] { "select 1" }, datos);
		}
	}
}

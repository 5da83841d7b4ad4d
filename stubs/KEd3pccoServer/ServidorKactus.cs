// Stand-in for the Kactus application server: implements IKEd3pccoWCF over net.tcp and keeps
// its providers' data in memory. It answers only from what it is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using KEd3pccoBD.ServiceReference;

namespace KEd3pccoServer
{
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
	public class ServidorKactus : IKEd3pccoWCF
	{
		static readonly Dictionary<string, List<string>> proveedores = new Dictionary<string, List<string>>();
		string usuario;

		public static ServiceHost AbrirHost(int puerto)
		{
			ServiceHost host = new ServiceHost(typeof(ServidorKactus));
			host.AddServiceEndpoint(typeof(IKEd3pccoWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/IKEd3pccoWCF");
			host.Open();
			return host;
		}

		static void Main(string[] args)
		{
			AbrirHost(int.Parse(args[0]));
			Console.WriteLine("Servidor Kactus en el puerto " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}

		static string[] Registros(byte[] paquete)
		{
			return Encoding.UTF8.GetString(paquete).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		}

		static string Texto(object valor)
		{
			if (valor is byte[])
				return string.Join(",", Registros((byte[])valor));
			if (valor is object[])
				return string.Join(",", (object[])valor);
			return Convert.ToString(valor);
		}

		// Prints the call and returns its text; a session that has not logged in gets a fault.
		string Llamada(string operacion, params object[] argumentos)
		{
			string texto = operacion + "(" + string.Join("; ", argumentos.Select(Texto)) + ")";
			Console.WriteLine("[" + usuario + "] " + texto);
			if (usuario == null && operacion != "ProgramLogin")
				throw new FaultException(operacion + ": la sesion no ha iniciado sesion (ProgramLogin)");
			return texto;
		}

		public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Llamada("ProgramLogin", (object)pDataIN);
			pDataOUT = null;
			pStError = "";
			if (string.IsNullOrEmpty(Convert.ToString(pDataIN[0])) || string.IsNullOrEmpty(Convert.ToString(pDataIN[1])))
			{
				pStError = "Usuario y clave son obligatorios";
				return 1;
			}
			usuario = Convert.ToString(pDataIN[0]);
			pDataOUT = new object[] { usuario };
			return 0;
		}

		public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
		{
			Llamada("AS_ApplyUpdates", ProviderName, Delta, MaxErrors, OwnerData);
			lock (proveedores)
			{
				if (!proveedores.ContainsKey(ProviderName))
					proveedores[ProviderName] = new List<string>();
				proveedores[ProviderName].AddRange(Registros((byte[])Delta));
			}
			ErrorCount = 0;
			return null;
		}

		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
		{
			Llamada("AS_GetRecords", ProviderName, Count, Options, CommandText, Params, OwnerData);
			List<string> registros;
			lock (proveedores)
			{
				if (!proveedores.TryGetValue(ProviderName, out registros))
					throw new FaultException("Proveedor desconocido: " + ProviderName);
				registros = registros.Take(Count == -1 ? registros.Count : Count).ToList();
			}
			RecsOut = registros.Count;
			return Encoding.UTF8.GetBytes(string.Join("\n", registros));
		}

		public object AS_GetProviderNames()
		{
			Llamada("AS_GetProviderNames");
			lock (proveedores)
				return string.Join(",", proveedores.Keys);
		}

		public object AS_DataRequest(string ProviderName, object[] Data)
		{
			return Llamada("AS_DataRequest", ProviderName, Data);
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			return Llamada("AS_GetParams", ProviderName, OwnerData);
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			return Llamada("AS_RowRequest", ProviderName, Row, RequestType, OwnerData);
		}

		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
			OwnerData = Llamada("AS_Execute", ProviderName, CommandText, Params, OwnerData);
		}

		public int Generic(object[] pDataIN, out object[] pDataOUT)
		{
			Llamada("Generic", (object)pDataIN);
			pDataOUT = pDataIN;
			return pDataIN.Length;
		}

		public DateTime BuscarFechaServidor()
		{
			Llamada("BuscarFechaServidor");
			return DateTime.Now;
		}

		public void ActualizarSalidas(string pStCodProg)
		{
			Llamada("ActualizarSalidas", pStCodProg);
		}

		public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
		{
			Llamada("BuscarPathProgramaArreglo", pArrPrograma, pStParams, pStTipUsua, pStCodUsua);
			pDataOUT = pArrPrograma;
		}

		public int GenerarRMT(object[] pDataIN)
		{
			Llamada("GenerarRMT", (object)pDataIN);
			return pDataIN.Length;
		}

		public void AsignaEmpresa(object[] pDataIN)
		{
			Llamada("AsignaEmpresa", (object)pDataIN);
		}

		public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			return Eco("EjecutarSQL", pDataIN, out pDataOUT, out pStError);
		}

		public int Procesar(object[] pDataIn, out object[] pDataOut, out string pStError)
		{
			return Eco("Procesar", pDataIn, out pDataOut, out pStError);
		}

		public int Progreso(object[] pDataIn, out object[] pDataOut, out string pStError)
		{
			return Eco("Progreso", pDataIn, out pDataOut, out pStError);
		}

		int Eco(string operacion, object[] pDataIN, out object[] pDataOUT, out string pStError)
		{
			Llamada(operacion, (object)pDataIN);
			pDataOUT = pDataIN;
			pStError = "";
			return 0;
		}
	}
}

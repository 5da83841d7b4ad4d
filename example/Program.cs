// Does the Delphi MIDAS client's part: KEd3pccoExample HOST PORT USER PASSWORD PROVIDER RECORD...
using System;
using System.Linq;
using System.Text;
using KEd3pccoBD;

namespace KEd3pccoExample
{
	static class Program
	{
		static int Main(string[] args)
		{
			using (KEd3pcco servidor = new KEd3pcco())
			{
				// args[0] and args[1] are the host and port of the application server.
				servidor.Set_Appserver(args[0], args[1]);
				object datosLogin;
				string error;
				// ProgramLogin signals failure with 1 and puts the reason in error, which becomes
				// exit code 1.
				if (servidor.ProgramLogin(new object[] { args[2], args[3] }, out datosLogin, out error) == 1)
				{
					Console.WriteLine(error);
					return 1;
				}

				int errores, registros;
				object ownerData = "", parametros = DBNull.Value;
				// Every argument after the provider becomes one newline-separated UTF-8 record, so
				// "1;Ana" "2;Luis" send 1;Ana\n2;Luis.
				byte[] delta = Encoding.UTF8.GetBytes(string.Join("\n", args.Skip(5)));
				servidor.AS_ApplyUpdates(args[4], delta, -1, out errores, ref ownerData);
				// Count -1 asks for all records.
				byte[] paquete = (byte[])servidor.AS_GetRecords(args[4], -1, out registros, 0, null, ref parametros, ref ownerData);
				Console.WriteLine(registros + " registros:");
				Console.WriteLine(Encoding.UTF8.GetString(paquete));
				Console.WriteLine("Proveedores: " + servidor.AS_GetProviderNames());
				Console.WriteLine("Fecha del servidor: " + servidor.BuscarFechaServidor());
			}
			return 0;
		}
	}
}

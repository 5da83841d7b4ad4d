/*
 * Exposes a COM object that forwards each call to a WCF service channel typed by the
 * session-required contract IKEd3pccoWCF. It converts COM-style arguments (DBNull, untyped object)
 * into the object[] shapes the contract takes and turns service failures into COMException.
 * Set_Appserver must run first to build the channel. ProgramLogin records its input so
 * InicializaServer can later rebuild the channel and log in again with the same data. On
 * CommunicationException or TimeoutException, some methods reconnect through InicializaServer and
 * retry once, while others only report a message; Dispose closes or aborts the channel depending
 * on its state.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Runtime.InteropServices;
using KactusDiscovery;
using KEd3pccoBD.ServiceReference;

namespace KEd3pccoBD
{
	/// <summary>
	/// AutoDual publishes the class interface for both early and late binding, and the ProgId lets
	/// COM clients create the object by name.
	/// </summary>
	[ComVisible(true),
	Guid("878B28D6-1F5D-4AB8-8466-4E2D9FB531C5"),
	ProgId("KEd3pccoBD.KEd3pcco"),
	ClassInterface(ClassInterfaceType.AutoDual)]


	public class KEd3pcco : IDisposable, Midas.IAppServer, IKEd3pcco
	{

		#region "AppServer"
		/// <summary>
		/// Null until Set_Appserver runs; a call made before that throws NullReferenceException
		/// inside the try blocks, which the generic handlers rethrow as COMException.
		/// </summary>
		IKEd3pccoWCF com;
		/// <summary>
		/// Saved by ProgramLogin and replayed by InicializaServer, so a reconnect logs in with the
		/// same input as the last explicit login.
		/// </summary>
		object g_data_in;
		object g_data_out;
		/// <summary>
		/// Filled by the replayed login in InicializaServer and thrown as the COMException text
		/// when that login returns 1.
		/// </summary>
		string g_Txterror;

		/// <summary>
		/// Kept from the last Set_Appserver call so InicializaServer can build an equivalent
		/// channel.
		/// </summary>
		string g_valueA;
		string g_valueB;

		/// <summary>
		/// A null service result becomes DBNull.Value so the COM caller receives a variant.
		/// FaultException derives from CommunicationException, so its handler must stay first or
		/// service faults would trigger a reconnect. A failure inside the retry is thrown from the
		/// catch block and reaches the caller as the raw WCF exception.
		/// </summary>
		public object AS_ApplyUpdates(string ProviderName, object Delta, Int32 MaxErrors, out Int32 ErrorCount, ref object OwnerData)
		{
			try
			{
				object Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				return Result == null ? DBNull.Value : Result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				object Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				return Result == null ? DBNull.Value : Result;
			}
			catch (TimeoutException )
			{
				InicializaServer();
				object Result = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
				return Result == null ? DBNull.Value : Result;
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}		
		}

		/// <summary>
		/// Params is normalized to an object[] before the call. For example, Params = 5 gives pmt =
		/// {5}, and Params = DBNull gives pmt = {""}. A null CommandText becomes "" before it is
		/// sent.
		/// </summary>
		public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
		{	

			if (CommandText == null)
				CommandText = "";

			if (Params is DBNull)
				Params = "";

			object[] pmt;
			if (Params is object[] && !(Params is DBNull))
				pmt = (object[])Params;
			else
			{
				pmt = new object[1];
				pmt[0] = Params;
			}

			try{
				object myResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pmt, ref OwnerData);
				// The caller's ref Params is set to "" instead of receiving the pmt array the
				// service may have updated.
				Params = "";
				return myResult;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				object myResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pmt, ref OwnerData);
				Params = "";
				return myResult;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				object myResult = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref pmt, ref OwnerData);
				Params = "";
				return myResult;
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}

		/// <summary>
		/// The cast for non-DBNull Data happens before the try, so a value that is not object[]
		/// raises InvalidCastException without conversion to COMException. A timeout is not retried
		/// here; it is reported with MensajeInactividad.
		/// </summary>
		public object AS_DataRequest(string ProviderName, object Data)
		{
			object[] d;
			
			if (!(Data is DBNull))
				d = (object[])Data;			
			else
			{
				d = new object[1];
				d[0] = "";
			}

			try{
				return com.AS_DataRequest(ProviderName, d);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_DataRequest(ProviderName, d);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + MensajeInactividad);
			}catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}

		/// <summary>
		/// Only communication failures reconnect and retry; a timeout becomes a COMException
		/// carrying the inactivity message.
		/// </summary>
		public object AS_GetProviderNames()
		{
			try{
				return com.AS_GetProviderNames();
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				
				InicializaServer();
				return com.AS_GetProviderNames();
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + MensajeInactividad);
			}catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}

		public object AS_GetParams(string ProviderName, ref object OwnerData)
		{
			try{
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_GetParams(ProviderName, ref OwnerData);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + MensajeInactividad);
			}catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);	
			}
		}

		public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
		{
			try{
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException)
			{
				InicializaServer();
				return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + MensajeInactividad);
			}catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}

		/// <summary>
		/// Has no retry path: every failure, including a communication failure, becomes a
		/// COMException.
		/// </summary>
		public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
		{
		
			try
			{
				com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);				
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}catch (CommunicationException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + MensajeInactividad);
			}catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}		
		}

		/// <summary>
		/// Appended straight after the exception type name, with no separator in the AS_* methods
		/// and with two spaces in the later ones.
		/// </summary>
		string MensajeInactividad = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";


		#endregion


		#region "Constructor & Destructor"

		public KEd3pcco()
		{
		}

		/// <summary>
		/// Requires an earlier Set_Appserver and ProgramLogin. ProgramLogin turns communication and
		/// timeout errors into a return of 1, so a failed reconnect surfaces here as a COMException
		/// with that error text.
		/// </summary>
		private void InicializaServer()
		{
			Set_Appserver(g_valueA, g_valueB);
			if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
				throw new COMException(g_Txterror);
		}

		#endregion
		public void Set_Appserver(string valueA, string valueB)
		{
			g_valueA = valueA;
			g_valueB = valueB;	

			// Each call replaces com with a new channel; the previous channel object is not
			// touched here.
			com = (new ServiceWrapper<IKEd3pccoWCF>(valueA,valueB)).Channel;

		}

		void OnChannelFaulted(object sender, EventArgs e)
		{

		}
	
		/// <summary>
		/// A faulted channel cannot be closed gracefully, so it is aborted; any other state gets a
		/// normal Close.
		/// </summary>
		public void Dispose()
		{
			if (com != null){
				if( ((IClientChannel)com).State == CommunicationState.Faulted )
				{
					((IClientChannel)com).Abort();
			    }

				else
					((ICommunicationObject)com).Close();
			}
		}

		#region "IKEd3pcco"
		/// <summary>
		/// g_data_in is stored before the cast and the call, so even a failing login changes what
		/// later reconnects replay. Communication and timeout errors return 1, with p_data_out = 0
		/// and the message in p_txtError, instead of throwing. Input that is not object[] fails the
		/// cast and is rethrown as COMException by the generic handler.
		/// </summary>
		public Int32 ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
		{
			try
			{
				g_data_in = p_data_in;
				object[] pDataIN = (object[])p_data_in;
				object[] pDataOUT;
				Int32 result = com.ProgramLogin( pDataIN, out pDataOUT, out  p_txtError);
				p_data_out = pDataOUT;
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				p_data_out = 0;
				p_txtError = ex.Message;
				return 1;
			}
			catch (TimeoutException ex)
			{
				p_data_out = 0;
				p_txtError = ex.Message;
				return 1;
			}catch (Exception ex)
			{
				throw new COMException(ex.Message);
			}
		}

		/// <summary>
		/// DBNull input is sent as {""}. Any other input is cast outside the try, so a non-array
		/// value escapes as InvalidCastException. Both communication and timeout failures become
		/// COMException with the inactivity message, with no retry.
		/// </summary>
		public Int32 Generic(object pDataIN, out object pDataOUT)
		{	
			object[] pmt;
			if (pDataIN is DBNull)		
			{
				pmt = new object[1];
				pmt[0] = "";
			}
			else
				pmt = (object[])pDataIN;
			
			try{
						
				object[] p_data_out;
				Int32 result = com.Generic(pmt, out  p_data_out);
				pDataOUT = p_data_out;			
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName + MensajeInactividad);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName + MensajeInactividad);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + ex.Message);
			}
		}	

		
		/// <summary>
		/// Like the following wrappers through AsignaEmpresa, this has no reconnect: communication
		/// and timeout failures both become COMException with the inactivity message.
		/// </summary>
		public DateTime BuscarFechaServidor()
		{			
			try{	
				return com.BuscarFechaServidor();
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}			
		}	

		public void ActualizarSalidas(string pStCodProg)
		{				
			try{										
				com.ActualizarSalidas(pStCodProg);
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}			
		}	

		public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
		{	
		
			try{
				// The cast sits inside the try, so a non-array pArrPrograma becomes a COMException
				// through the generic handler.
				object[] app  = (object[])pArrPrograma;
				object[] p_data_out;
				com.BuscarPathProgramaArreglo(app, pStParams, pStTipUsua, pStCodUsua, out  p_data_out);
				pDataOUT = p_data_out;			
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}	

		public Int32 GenerarRMT(object pDataIN)
		{	
			try{
				object[] pmt  = (object[])pDataIN;
				
				Int32 result = com.GenerarRMT(pmt);				
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}	

		public void AsignaEmpresa(object pDataIN)
		{	
		
			try{
				object[] pmt  = (object[])pDataIN;				
				com.AsignaEmpresa(pmt);
				
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (TimeoutException ex)
			{
				throw new COMException(ex.GetType().FullName  + "  " + MensajeInactividad);
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  "  + ex.Message);
			}
		}	

		/// <summary>
		/// After a communication or timeout failure, reconnects once and repeats the call. The
		/// catch blocks cast pDataIN again because pmt from the try block is out of scope there.
		/// </summary>
		public Int32 EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
		{	
		
			try{
				object[] pmt  = (object[])pDataIN;
				
				object[] p_data_out;
				Int32 result = com.EjecutarSQL(pmt, out  p_data_out, out pStError);
				pDataOUT = p_data_out;			
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}catch (CommunicationException)
			{
				InicializaServer();
				object[] pmt  = (object[])pDataIN;
				
				object[] p_data_out;
				Int32 result = com.EjecutarSQL(pmt, out  p_data_out, out pStError);
				pDataOUT = p_data_out;			
				return result;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				object[] pmt  = (object[])pDataIN;

				object[] p_data_out;
				Int32 result = com.EjecutarSQL(pmt, out p_data_out, out pStError);
				pDataOUT = p_data_out;
				return result;
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		/// <summary>
		/// Communication and timeout failures return 0 rather than throwing, with pDataOut = 0 and
		/// the exception message in pStError. ProgramLogin returns 1 in the same situation.
		/// </summary>
		public Int32 Procesar(object pDataIn, out object pDataOut, out string pStError)
		{
			try
			{
				object[] lpDataIn = (object[])pDataIn;
				object[] lpDataOut;
				Int32 result = com.Procesar( lpDataIn, out lpDataOut, out pStError);
				pDataOut = lpDataOut;
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}
			catch (CommunicationException ex)
			{
				pDataOut = 0;
				pStError = ex.Message;
				return 0;
			}
			catch (TimeoutException ex)
			{
				pDataOut = 0;
				pStError = ex.Message;
				return 0;
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		/// <summary>
		/// Uses the same reconnect-and-retry-once pattern as EjecutarSQL; an exception in the retry
		/// is not wrapped.
		/// </summary>
		public Int32 Progreso(object pDataIn, out object pDataOut, out string pStError)
		{	
		
			try{
				object[] pmt  = (object[])pDataIn;
				
				object[] p_data_out;
				Int32 result = com.Progreso(pmt, out  p_data_out, out pStError);
				pDataOut = p_data_out;			
				return result;
			}
			catch (FaultException ex)
			{
				throw new COMException(ex.Message);
			}catch (CommunicationException)
			{
				InicializaServer();
				object[] pmt  = (object[])pDataIn;
				
				object[] p_data_out;
				Int32 result = com.Progreso(pmt, out  p_data_out, out pStError);
				pDataOut = p_data_out;			
				return result;
			}
			catch (TimeoutException)
			{
				InicializaServer();
				object[] pmt  = (object[])pDataIn;

				object[] p_data_out;
				Int32 result = com.Progreso(pmt, out p_data_out, out pStError);
				pDataOut = p_data_out;
				return result;
			}
			catch (Exception ex)
			{
				throw new COMException(ex.GetType().FullName + "  " + ex.Message);
			}
		}

		#endregion		
	} 

	/// <summary>
	/// COM-visible interface for the members outside the AS_* group, which the class receives
	/// through Midas.IAppServer.
	/// </summary>
	[Guid("2C6CAC29-2DC0-4049-8CB6-76DE65BC04B4"),
	ComVisible(true)]
	public interface IKEd3pcco
	{
		void Set_Appserver(string valueA, string valueB);
		Int32 ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
		Int32 Generic(object pDataIN, out object pDataOUT);
		DateTime BuscarFechaServidor();
		void ActualizarSalidas(string pStCodProg);
		void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
		Int32 GenerarRMT(object pDataIN);
		void AsignaEmpresa(object pDataIN);
		Int32 EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
		Int32 Procesar(object pDataIn, out object pDataOut, out string pStError);
		Int32 Progreso(object pDataIn, out object pDataOut, out string pStError);
	}
}

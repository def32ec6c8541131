/*
 * Exposes a COM object that passes each call to a WCF service channel and turns WCF failures into
 * COMException for the COM caller. Set_Appserver must run first to build the channel, and
 * ProgramLogin should follow, because both store their arguments in fields that InicializaServer
 * later replays to rebuild the channel and log in again. Several methods catch
 * CommunicationException or TimeoutException, call InicializaServer and repeat the request once.
 * Others report those errors with the fixed inactivity text or as a return code. Inputs arrive as
 * Object and are either cast to object[] or wrapped in a one-element array before the call.
 */
namespace KNmCamidBD
{
    using System;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using KNmCamidBD.ServiceReference;
    using KactusDiscovery;



    /// <summary>
    /// AutoDual makes the class's own public members callable by COM clients, and the ProgId lets
    /// them create it by name. It also implements the IAppServer interface, whose AS_ methods are
    /// forwarded here one to one.
    /// </summary>
    [ComVisible(true)]
    [Guid("5B832BC9-7DBE-49FE-AFA5-AAE7C853797D")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("KNmCamidBD.KNmCamid")]
    public class KNmCamid : IKNmCamid, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel proxy built by Set_Appserver and replaced on every reconnect. It is null until
        /// Set_Appserver runs, so an earlier AS_ApplyUpdates call fails with a
        /// NullReferenceException, which the general catch reports as a COMException starting with
        /// System.NullReferenceException.
        /// </summary>
        private IKNmCamidWCF com;
        /// <summary>
        /// Login arguments kept by ProgramLogin so InicializaServer can log in again with the same
        /// data after a reconnect.
        /// </summary>
        private Object g_data_in;
        /// <summary>
        /// Receives the login output again on every reconnect. Nothing shown reads it afterwards.
        /// </summary>
        private Object g_data_out = null;
        private String g_Txterror;
        /// <summary>
        /// Server and port kept by Set_Appserver so InicializaServer can rebuild the channel to the
        /// same endpoint.
        /// </summary>
        private String g_Servidor;
        private String g_Puerto;

        /// <summary>
        /// Fixed Spanish text saying the idle time was exceeded and asking the user to log in
        /// again. It is appended to the exception type name when timeouts or communication errors
        /// are reported.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        /// <summary>
        /// Does no setup; the channel exists only after Set_Appserver.
        /// </summary>
        public KNmCamid()
        {

        }

        /// <summary>
        /// Rebuilds the channel and repeats the login with the stored server, port and login data.
        /// ProgramLogin turns communication and timeout errors into a return value of 1 instead of
        /// throwing, so this check is what raises them, with the server's or WCF's error text.
        /// </summary>
        private void InicializaServer()
        {
            /*Se inicializa la comunicacion, tomando los datos del constructor y ejecutando el login*/
            Set_Appserver(g_Servidor, g_Puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
            {
                throw new System.Runtime.InteropServices.COMException(g_Txterror);
            }
        }
        /// <summary>
        /// Stores the endpoint first, then aborts any existing channel before replacing it, so a
        /// reconnect does not leave the old session open. The proxy returned by the wrapper is cast
        /// to IClientChannel, which assumes the proxy implements it.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_Servidor = pStServidor;
            g_Puerto = pStPuerto;
            if (this.com != null)
                ((IClientChannel)this.com).Abort();
            this.com = new ServiceWrapper<IKNmCamidWCF>(pStServidor, pStPuerto).Channel;
        }
        /// <summary>
        /// FaultException derives from CommunicationException, so its catch must stay first.
        /// Otherwise server faults would trigger a reconnect instead of being reported.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try{
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value, so the COM caller receives a database null
                // rather than a null reference.
                if (data == null)
                    return System.DBNull.Value;
                else
                    return data;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (System.ServiceModel.CommunicationException Exception)
            {
                // After a communication or timeout error, the request is repeated once on a fresh,
                // logged-in channel. If the reconnect or the repeated call throws, that exception
                // leaves the method as it is, without being wrapped in a COMException.
                InicializaServer();
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return System.DBNull.Value;
                else
                    return data;
            }
            catch (TimeoutException Exception)
            {
                InicializaServer();
                object data = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (data == null)
                    return System.DBNull.Value;
                else
                    return data;
            }
            catch (Exception Exception)
            {
                // Any other error becomes a COMException whose text is the exception's full type
                // name followed directly by its message.
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message);
            }
        }
        /// <summary>
        /// Normalizes the COM arguments before the call. For example, Params = 5 is sent as {5},
        /// DBNull is sent as {""}, and an object[] is passed through unchanged.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            if (CommandText == null)
                CommandText = "";

            // DBNull is replaced first, so the wrapping below places an empty string rather than
            // DBNull in the array.
            if (Params is System.DBNull)
                Params = "";

            object[] dataParams;

            if (Params is object[] && false == (Params is System.DBNull))
                dataParams = (object[])Params;
            else
            {
                dataParams = new object[1];
                dataParams[0] = Params;
            }

            try
            {
                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref dataParams, ref OwnerData);
                // The caller's Params is reset to an empty string. Any parameter values the
                // service returns through dataParams are not passed back.
                Params = "";
                return data;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                // Retries once after a re-login, the same way as for timeouts below. Unlike
                // AS_ApplyUpdates, a null result is returned as is.
                InicializaServer();

                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref dataParams, ref OwnerData);
                Params = "";
                return data;
            }
            catch (TimeoutException Exception)
            {
                InicializaServer();

                object data = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref dataParams, ref OwnerData);
                Params = "";
                return data;
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message);
            }
        }
        /// <summary>
        /// Any Data that is not DBNull is cast to object[] before the try block. A non-array value
        /// therefore throws InvalidCastException unwrapped, while null passes through as a null
        /// array.
        /// </summary>
        public object AS_DataRequest(string ProviderName, object Data)
        {
            object[] dataParams;
            if (false == (Data is System.DBNull))
                dataParams = (object[])Data;
            else
            {
                dataParams = new object[1];
                dataParams[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, dataParams);
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, dataParams);
            }
            catch (TimeoutException Exception)
            {
                // A timeout is not retried here. It is reported with the inactivity text instead
                // of the exception's message.
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + this.Message);
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message);
            }
        }
        /// <summary>
        /// Communication errors trigger one reconnect and retry; timeouts are reported with the
        /// inactivity text.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                InicializaServer();

                return com.AS_GetProviderNames();
            }
            catch (TimeoutException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + this.Message);
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message);
            }
        }
        /// <summary>
        /// Same error policy as AS_GetProviderNames: reconnect and retry once on communication
        /// errors, report timeouts.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                InicializaServer();

                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + this.Message);
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message);
            }
        }
        /// <summary>
        /// Same error policy as AS_GetProviderNames; OwnerData is passed by ref so the service's
        /// value reaches the caller.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                InicializaServer();

                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + this.Message);
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message);
            }
        }
        /// <summary>
        /// No error is retried here. A communication error is reported with its own message, and a
        /// timeout with the inactivity text.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
                return;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (TimeoutException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + this.Message);
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message);
            }
        }
        /// <summary>
        /// Stores the login data before the cast and the call, so a later reconnect replays the
        /// data even if this attempt fails.
        /// </summary>
        public int ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError)
        {
            try
            {
                this.g_data_in = p_data_in;
                // The cast is inside the try block, so a non-array argument is reported as a
                // COMException carrying only the cast error's message.
                Object[] dataIn = (Object[])p_data_in;

                Object[] dataOut;
                int dataResult = this.com.ProgramLogin(dataIn, out dataOut, out p_txtError);
                p_data_out = dataOut;
                return dataResult;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                // Communication and timeout errors come back as status 1 with a boxed 0 as output,
                // not as exceptions. InicializaServer depends on this to detect a failed re-login.
                p_data_out = 0;
                p_txtError = Exception.Message;
                return 1;
            }
            catch (TimeoutException Exception)
            {
                p_data_out = 0;
                p_txtError = Exception.Message;
                return 1;
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
        }
        /// <summary>
        /// A DBNull input is sent as {""}. Any other value must be an object[]; that cast happens
        /// before the try block, so a failed cast is not wrapped.
        /// </summary>
        public int Generic(Object pDataIN, out Object pDataOUT)
        {
            Object[] dataIn;

            if ((pDataIN is System.DBNull))
            {
                dataIn = new Object[1];
                dataIn[0] = "";
            }
            else
                dataIn = (Object[])pDataIN;
            try
            {
                Object[] dataOut;
                int intRetorno = this.com.Generic(dataIn, out dataOut);
                pDataOUT = dataOut;
                return intRetorno;
            }
            catch (FaultException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.Message); }
            catch (CommunicationException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Message); }
            catch (TimeoutException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Message); }
            catch (Exception Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + Exception.Message); }
        }
        /// <summary>
        /// Errors are reported without retry. The type name and the text are separated by two
        /// spaces, unlike the AS_ methods.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return this.com.BuscarFechaServidor();
            }
            catch (FaultException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.Message); }

            catch (CommunicationException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message); }
            catch (TimeoutException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message); }
            catch (Exception Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message); }
        }

        /// <summary>
        /// Same no-retry error policy as BuscarFechaServidor.
        /// </summary>
        public void ActualizarSalidas(String pStCodProg)
        {
            try
            {
                this.com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.Message); }
            catch (CommunicationException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message); }
            catch (TimeoutException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message); }
            catch (Exception Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message); }
        }
        /// <summary>
        /// The array cast is inside the try block, so a wrong argument type becomes a COMException
        /// prefixed with the cast exception's type name.
        /// </summary>
        public void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT)
        {
            try
            {
                Object[] arrPrograma = (Object[])pArrPrograma;
                Object[] dataOut;
                this.com.BuscarPathProgramaArreglo(arrPrograma, pStParams, pStTipUsua, pStCodUsua, out dataOut);
                pDataOUT = dataOut;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message); }
            catch (Exception Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message); }
        }

        /// <summary>
        /// Returns the service's int result directly. Errors follow the no-retry policy of
        /// BuscarFechaServidor.
        /// </summary>
        public int GenerarRMT(Object pDataIN)
        {
            try
            {
                Object[] data = (Object[])pDataIN;

                return this.com.GenerarRMT(data);
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message); }
            catch (Exception Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message); }
        }

        /// <summary>
        /// Passes the array to the service with no output. Failures are reported without a retry.
        /// </summary>
        public void AsignaEmpresa(Object pDataIN)
        {
            try
            {
                Object[] dataParams = (Object[])pDataIN;

                this.com.AsignaEmpresa(dataParams);
                    
            }
            
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Message); }
            catch (Exception Exception) { throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message); }
        }

        /// <summary>
        /// Like the AS_ methods, this call is repeated once on a new, logged-in channel after a
        /// communication error or timeout.
        /// </summary>
        public int EjecutarSQL(Object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                Object[] dataParams = (Object[])pDataIN;

                Object[] dataOut;
                int Result = this.com.EjecutarSQL(dataParams, out dataOut, out pStError);
                pDataOUT = dataOut;
                return Result;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                InicializaServer();
                // The input is cast again because the variable from the try block is out of scope
                // here.
                Object[] dataParams = (Object[])pDataIN;
                Object[] dataOut;
                int Result = this.com.EjecutarSQL(dataParams, out dataOut, out pStError);
                pDataOUT = dataOut;
                return Result;
            }
            catch (TimeoutException Exception)
            {
                InicializaServer();
                Object[] dataParams = (Object[])pDataIN;
                Object[] dataOut;
                int Result = this.com.EjecutarSQL(dataParams, out dataOut, out pStError);
                pDataOUT = dataOut;
                return Result;
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        /// <summary>
        /// Unlike EjecutarSQL, a communication error or timeout is neither retried nor thrown. It
        /// returns 0, a boxed 0 as output and the exception message in pStError, so the caller must
        /// read pStError to tell such a failure from a normal result of 0.
        /// </summary>
        public int Procesar(Object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                Object[] dataIn = (Object[])pDataIn;
                Object[] dataOut;
                int Result = this.com.Procesar(dataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return Result;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                pDataOut = 0;
                pStError = Exception.Message;
                return 0;
            }
            catch (TimeoutException Exception)
            {
                pDataOut = 0;
                pStError = Exception.Message;
                return 0;
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }                		
        }

        /// <summary>
        /// Same behavior as EjecutarSQL: one re-login and retry after a communication error or
        /// timeout; other errors become a COMException.
        /// </summary>
        public int Progreso(Object pDataIn, out object pDataOut, out string pStError)
        {
            try
            {
                Object[] dataIn = (Object[])pDataIn;
                Object[] dataOut;
                int Result = this.com.Progreso(dataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return Result;
            }
            catch (FaultException Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.Message);
            }
            catch (CommunicationException Exception)
            {
                InicializaServer();
                Object[] dataIn = (Object[])pDataIn;
                Object[] dataOut;
                int Result = this.com.Progreso(dataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return Result;
            }
            catch (TimeoutException Exception)
            {
                InicializaServer();
                Object[] dataIn = (Object[])pDataIn;
                Object[] dataOut;
                int Result = this.com.Progreso(dataIn, out dataOut, out pStError);
                pDataOut = dataOut;
                return Result;
            }
            catch (Exception Exception)
            {
                throw new System.Runtime.InteropServices.COMException(Exception.GetType().FullName + "  " + Exception.Message);
            }
        }

        private void OnChannelFaulted(object sender, EventArgs e) 
        {
        }

        /// <summary>
        /// A faulted WCF channel throws if closed, so it is aborted instead; otherwise Close lets
        /// the session end normally. The field is not cleared, so the object still holds the closed
        /// channel afterwards.
        /// </summary>
        public void Dispose()
        {
            if (this.com != null)
            {
                if (((IClientChannel)this.com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)this.com).Abort();
                }
                else
                {
                    ((IClientChannel)this.com).Close();
                }
            }
        }
    }
}

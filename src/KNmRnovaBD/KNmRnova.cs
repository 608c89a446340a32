/*
 * Exposes to COM callers a class that forwards each Midas.IAppServer and IRnovaCom call to a WCF
 * channel of IKNmRnovaWCF built by ServiceWrapper. Set_Appserver must run first to create that
 * channel, and ProgramLogin keeps its input so InicializaServer can rebuild the channel and log in
 * again with it. AS_ApplyUpdates, AS_GetRecords and EjecutarSQL retry once after both
 * communication and timeout errors. AS_DataRequest, AS_GetProviderNames, AS_GetParams and
 * AS_RowRequest retry only after communication errors. Every failure that is not retried reaches
 * the caller as a COMException. Dispose closes the channel, or aborts it if it is faulted.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using System.ServiceModel.Channels;
using KactusDiscovery;

namespace KNmRnovaBD
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("C3B483A4-96AA-44D1-A422-DBD39108AB51")]
    [ProgId("KNmRnovaBD.KNmRnova")]
    [ComVisible(true)]
    public class KNmRnova : IRnovaCom, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Channel shared by every forwarding method, and null until Set_Appserver runs;
        /// InicializaServer replaces it.
        /// </summary>
        private ServiceReference.IKNmRnovaWCF com;
        /// <summary>
        /// Login input saved by ProgramLogin and replayed by InicializaServer whenever a call
        /// re-logs in after a channel failure.
        /// </summary>
        private object g_data_in;
        private object g_data_out;
        private string g_Txterror;
        private string g_appServer;
        private string g_serviceName;
        /// <summary>
        /// Inactivity text placed after the exception type name when a communication or timeout
        /// error is reported without retrying.
        /// </summary>
        private String Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";

        public KNmRnova()
        {
        }
        /// <summary>
        /// Rebuilds the channel from the stored endpoint and logs in again with the saved input; a
        /// login result of 1 aborts with the login error text, so the caller never retries on a
        /// session that is not logged in.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_appServer, g_serviceName);
            if (this.ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }
        /// <summary>
        /// Stores the endpoint so InicializaServer can rebuild it, then swaps com for a fresh
        /// channel; any existing channel reference is simply replaced.
        /// </summary>
        public void Set_Appserver(string appServer, string serviceName)
        {
            g_appServer = appServer;
            g_serviceName = serviceName;
            ServiceWrapper<ServiceReference.IKNmRnovaWCF> service = new ServiceWrapper<ServiceReference.IKNmRnovaWCF>(appServer, serviceName);
            com = service.Channel;
        }
		private void OnChannelFaulted(object sender, EventArgs e)
        {
        }		
        #region IAppServer Members

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            // FaultException derives from CommunicationException, so it is caught first: a
            // service-side fault is reported as is instead of triggering a re-login and retry.
            try
            {
                object oRetorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                // A null result becomes DBNull.Value so the COM caller receives a database null
                // instead of a null reference.
                if (oRetorno == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return oRetorno;
                }
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                // Reconnects and retries once; the retry sits inside the catch block, so if it
                // fails that exception propagates unwrapped and is not turned into a COMException
                // by the clauses below.
                InicializaServer();
                object oRetorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (oRetorno == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return oRetorno;
                }
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                object oRetorno = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData);
                if (oRetorno == null)
                {
                    return DBNull.Value;
                }
                else
                {
                    return oRetorno;
                }
            }
            catch (Exception ex)
            {
                // Any other failure is reported as the exception's full type name followed
                // directly by its message, with no separator.
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {
            // The service receives an empty command text instead of null.
            if(CommandText==null)
                CommandText="";
            
            // Params is normalized to an object[] before the call. DBNull becomes "" and then
            // [""], a scalar 5 becomes [5], and an existing array is passed through unchanged.
            if(Params is DBNull)
                Params="";
            
            object[] Parms;
            if(Params is object[] && !(Params is DBNull))
                Parms=(object[]) Params;
            else
            {
                Parms = new object[1];
                Parms[0] = Params;
            }
            
            try
            {
                object oRetorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parms, ref OwnerData);
                // After a successful call the caller's Params is reset to ""; any array the
                // service hands back through Parms is not returned to the caller.
                Params="";
                return oRetorno;
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                object oRetorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parms, ref OwnerData);
                Params = "";
                return oRetorno;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                object oRetorno = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref Parms, ref OwnerData);
                Params = "";
                return oRetorno;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_DataRequest(string ProviderName, object Data)
        {
            
            object[] DataParm;
            // The cast runs before the try, so a Data value that is neither DBNull nor object[]
            // fails with InvalidCastException instead of a COMException; DBNull is sent as [""].
            if(!(Data is DBNull))
                DataParm = (object[])Data;
            else
            {
                DataParm = new object[1];
                DataParm[0] = "";
            }
            
            try
            {
                return com.AS_DataRequest(ProviderName, DataParm);
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_DataRequest(ProviderName, DataParm);
            }
            catch (TimeoutException te)
            {
                // A timeout here is not retried; the caller gets the type name followed by the
                // inactivity message.
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetProviderNames()
        {
            
            try
            {
                return com.AS_GetProviderNames();
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Unlike the other IAppServer members, AS_Execute never reconnects: communication errors
        /// are rethrown with their own message.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }
        #endregion
        #region IRnovaCom Members

        //------------------------------------------------------------
        //EXTENDIDOS PARA DLLS O PARA EXE -- MDI
        //------------------------------------------------------------
        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The input is saved before the call, so even a failed login leaves it available
                // for InicializaServer to replay later.
                g_data_in = p_data_in;
                object[] DataInParm = (object[])p_data_in;
                object[] DataOutParm;
                int lRetorno = com.ProgramLogin(DataInParm, out DataOutParm, out p_txtError);
                p_data_out = DataOutParm;
                return lRetorno;
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                // Connection and timeout failures are returned as status 1 with the error text and
                // a boxed 0 as output instead of being thrown; InicializaServer relies on this
                // result to raise its COMException.
                p_data_out = 0;
                p_txtError = ce.Message;
                return 1;
            }
            catch (TimeoutException te)
            {
                p_data_out = 0;
                p_txtError = te.Message;
                return 1;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
        }

        //------------------------------------------------------------
        //PROCESOS ESPECIFICOS
        //------------------------------------------------------------       

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] arrFilt;
            // DBNull input is sent as the one-element array [""]; any other non-array value fails
            // the cast outside the try.
            if (pDataIN is DBNull)
            {
                arrFilt = new object[1];
                arrFilt[0] = "";
            }
            else
                arrFilt = (object[])pDataIN;
            
            try
            {
                object[] arrOut;
                int lRetorno = com.Generic(arrFilt, out arrOut);
                pDataOUT = arrOut;
                return lRetorno;
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                // Communication failures are not retried here; only the type name and the
                // inactivity message reach the caller.
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + ex.Message);
            }
        }

        public System.DateTime BuscarFechaServidor()
        {           
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                // Messages from this method onward put two spaces between the exception type name
                // and the text.
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                // The cast sits inside the try, so a non-array argument is reported through the
                // general handler as a COMException naming InvalidCastException.
                object[] arrFilt = (object[])pArrPrograma;
                object[] arrOut;
                com.BuscarPathProgramaArreglo(arrFilt, pStParams, pStTipUsua, pStCodUsua, out arrOut);
                pDataOUT = arrOut;
            }
            catch (FaultException oFaultEx)
            {
                throw new COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                throw new COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] arrFilt = (object[])pDataIN;
                int lRetorno = com.GenerarRMT(arrFilt);
                return lRetorno;
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] arrParam = (object[])pDataIN;
                com.AsignaEmpresa(arrParam);
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                throw new System.Runtime.InteropServices.COMException(ce.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException te)
            {
                throw new System.Runtime.InteropServices.COMException(te.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }


        //------------------------------------------------------------
        //QRYDM - DEVELOPER MASTER
        //------------------------------------------------------------

        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] arrFilt = (object[])pDataIN;
                object[] arrOut;
                int lRetorno = com.EjecutarSQL(arrFilt, out arrOut, out pStError);
                pDataOUT = arrOut;
                return lRetorno;
            }
            catch (FaultException oFaultEx)
            {
                throw new System.Runtime.InteropServices.COMException(oFaultEx.Message);
            }
            catch (CommunicationException ce)
            {
                // Re-logs in and repeats the whole call, including the cast, once; errors from
                // this second attempt propagate unwrapped.
                InicializaServer();
                object[] arrFilt = (object[])pDataIN;
                object[] arrOut;
                int lRetorno = com.EjecutarSQL(arrFilt, out arrOut, out pStError);
                pDataOUT = arrOut;
                return lRetorno;
            }
            catch (TimeoutException te)
            {
                InicializaServer();
                object[] arrFilt = (object[])pDataIN;
                object[] arrOut;
                int lRetorno = com.EjecutarSQL(arrFilt, out arrOut, out pStError);
                pDataOUT = arrOut;
                return lRetorno;
            }
            catch (Exception ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            // Close on a faulted channel would throw, so a faulted channel is aborted instead and
            // the method returns without calling Close.
            if (com != null)
            {
                if (((IClientChannel)com).State == CommunicationState.Faulted)
                {
                    ((IClientChannel)com).Abort();
                    return;
                }
                ((IClientChannel)com).Close();
            }
        }
        #endregion
    }
}

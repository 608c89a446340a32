// Stand-in for the Kactus WCF application server, not the real one: it answers the
// ServiceReference.IKNmRnovaWCF calls of KNmRnovaBD with a login check per session and
// one shared store of provider data packets, so that the library's calls can run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using KNmRnovaBD.ServiceReference;

namespace KactusServer
{
    // On Mono a FaultException reaches the client with its own text only with IncludeExceptionDetailInFaults.
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class KNmRnovaWCF : IKNmRnovaWCF
    {
        private static readonly SortedDictionary<string, object> Paquetes = new SortedDictionary<string, object>();
        private string usuario;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8523;
            Abrir(port);
            Console.WriteLine("KactusServer (stand-in) en net.tcp://localhost:" + port + "/KNmRnovaWCF");
            Thread.Sleep(Timeout.Infinite);
        }

        public static ServiceHost Abrir(int port)
        {
            ServiceHost host = new ServiceHost(typeof(KNmRnovaWCF));
            host.AddServiceEndpoint(typeof(IKNmRnovaWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + port + "/KNmRnovaWCF");
            host.Open();
            return host;
        }

        private void Sesion()
        {
            if (usuario == null)
                throw new FaultException("Sesion no iniciada");
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            string user = pDataIN == null || pDataIN.Length == 0 ? "" : Convert.ToString(pDataIN[0]);
            if (user == "")
            {
                pDataOUT = new object[0];
                pStError = "Usuario no valido";
                return 1;
            }
            usuario = user;
            pDataOUT = new object[] { user };
            pStError = "";
            return 0;
        }

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            Sesion();
            lock (Paquetes)
                Paquetes[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            Sesion();
            lock (Paquetes)
                Paquetes[ProviderName] = CommandText;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            Sesion();
            object paquete;
            lock (Paquetes)
                Paquetes.TryGetValue(ProviderName, out paquete);
            RecsOut = paquete == null ? 0 : 1;
            return paquete;
        }

        public object AS_GetProviderNames()
        {
            Sesion();
            lock (Paquetes)
                return string.Join(";", Paquetes.Keys);
        }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            Sesion();
            return OwnerData;
        }

        public object AS_DataRequest(string ProviderName, object[] Data)
        {
            Sesion();
            return Data[0];
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            Sesion();
            return Row;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            Sesion();
            pDataOUT = pDataIN;
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor()
        {
            Sesion();
            return DateTime.Now;
        }

        public void ActualizarSalidas(string pStCodProg)
        {
            Sesion();
        }

        public void AsignaEmpresa(object[] pDataIN)
        {
            Sesion();
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            Sesion();
            pDataOUT = pArrPrograma.Select(p => (object)(p + ".exe")).ToArray();
        }

        public int GenerarRMT(object[] pDataIN)
        {
            Sesion();
            return pDataIN.Length;
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            Sesion();
            if (Convert.ToString(pDataIN[0]) == "")
            {
                pDataOUT = new object[0];
                pStError = "Sentencia SQL vacia";
                return 1;
            }
            pDataOUT = pDataIN;
            pStError = "";
            return 0;
        }
    }
}

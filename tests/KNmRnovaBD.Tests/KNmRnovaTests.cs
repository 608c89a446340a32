using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KactusServer;
using Xunit;

namespace KNmRnovaBD.Tests
{
    public class KNmRnovaTests : IDisposable
    {
        private const int Puerto = 8524;
        private ServiceHost host = KNmRnovaWCF.Abrir(Puerto);
        private readonly KNmRnova server = new KNmRnova();
        private object ownerData = "";
        private int errorCount, recsOut;

        public KNmRnovaTests()
        {
            server.Set_Appserver("localhost:" + Puerto, "KNmRnovaWCF");
        }

        public void Dispose()
        {
            server.Dispose();
            host.Close();
        }

        private int Login(string user, out object dataOut, out string error)
        {
            return server.ProgramLogin(new object[] { user, "clave" }, out dataOut, out error);
        }

        private void Login(string user)
        {
            object dataOut;
            string error;
            Login(user, out dataOut, out error);
        }

        /// <summary>
        /// Any call after this runs on a new session with no user, so it succeeds only if the
        /// client logs in again by itself.
        /// </summary>
        private void ReiniciaServidor()
        {
            host.Close();
            host = KNmRnovaWCF.Abrir(Puerto);
        }

        private object Leer(string provider, ref object parametros)
        {
            // RecsOut and OwnerData land in the fields, where tests can check them after the call.
            return server.AS_GetRecords(provider, -1, out recsOut, 0, null, ref parametros, ref ownerData);
        }

        [Fact]
        public void ConectaEIniciaSesion()
        {
            object dataOut;
            string error;
            Assert.Equal(1, Login("", out dataOut, out error));
            Assert.Equal("Usuario no valido", error);
            Assert.Equal(0, Login("admin", out dataOut, out error));
            Assert.Equal(new object[] { "admin" }, dataOut);
            Assert.Equal("", error);
            // With the host closed, the test expects the login to report failure through its
            // return code, not by throwing.
            host.Close();
            Assert.Equal(1, Login("admin", out dataOut, out error));
        }

        [Fact]
        public void LeeDatos()
        {
            Login("admin");
            server.AS_ApplyUpdates("LEER", new byte[] { 1, 2 }, -1, out errorCount, ref ownerData);
            object parametros = new object[] { "p" };
            Assert.Equal(new byte[] { 1, 2 }, Leer("LEER", ref parametros));
            Assert.Equal(1, recsOut);
            // Although it was passed in as a one-element array, parametros is expected back as an
            // empty string.
            Assert.Equal("", parametros);
            // This uses Contains, not Equal, because the static store also holds providers that
            // other tests wrote.
            Assert.Contains("LEER", (string)server.AS_GetProviderNames());
            object owner = "dueno";
            Assert.Equal("dueno", server.AS_GetParams("LEER", ref owner));
            Assert.Equal("dato", server.AS_DataRequest("LEER", new object[] { "dato" }));
            Assert.Equal("fila", server.AS_RowRequest("LEER", "fila", 0, ref owner));
        }

        [Fact]
        public void NormalizaDBNullYEscalares()
        {
            Login("admin");
            object parametros = DBNull.Value;
            Leer("VACIO", ref parametros);
            Assert.Equal("", parametros);
            parametros = 5;
            Leer("VACIO", ref parametros);
            Assert.Equal("", parametros);
            Assert.Equal("", server.AS_DataRequest("VACIO", DBNull.Value));
            object dataOut;
            Assert.Equal(1, server.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
        }

        [Fact]
        public void EscribeDatos()
        {
            Login("admin");
            Assert.Equal(DBNull.Value, server.AS_ApplyUpdates("ESCRIBIR", "delta", -1, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            object parametros = "";
            Assert.Equal("delta", Leer("ESCRIBIR", ref parametros));
            // AS_Execute overwrites the same provider key with the command text, so the next read
            // returns that text instead of the delta.
            server.AS_Execute("ESCRIBIR", "UPDATE T SET A = 1", ref parametros, ref ownerData);
            Assert.Equal("UPDATE T SET A = 1", Leer("ESCRIBIR", ref parametros));
        }

        [Fact]
        public void ProcedimientosKactus()
        {
            Login("admin");
            object dataOut;
            Assert.Equal(2, server.Generic(new object[] { "a", "b" }, out dataOut));
            Assert.Equal(new object[] { "a", "b" }, dataOut);
            Assert.Equal(3, server.GenerarRMT(new object[] { 1, 2, 3 }));
            server.AsignaEmpresa(new object[] { "01" });
            server.ActualizarSalidas("KNM");
            server.BuscarPathProgramaArreglo(new object[] { "KNM" }, "", "A", "admin", out dataOut);
            Assert.Equal(new object[] { "KNM.exe" }, dataOut);
            Assert.InRange(server.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void EjecutaSQL()
        {
            Login("admin");
            object dataOut;
            string error;
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "SELECT 1" }, dataOut);
            Assert.Equal(1, server.EjecutarSQL(new object[] { "" }, out dataOut, out error));
            Assert.Equal("Sentencia SQL vacia", error);
        }

        [Fact]
        public void ReconectaTrasReiniciarElServidor()
        {
            Login("admin");
            object parametros = "";
            ReiniciaServidor();
            server.AS_ApplyUpdates("RECONECTA", "antes", -1, out errorCount, ref ownerData);
            ReiniciaServidor();
            // The delta survives the restart because the store is static.
            Assert.Equal("antes", Leer("RECONECTA", ref parametros));
            ReiniciaServidor();
            object dataOut;
            string error;
            Assert.Equal(0, server.EjecutarSQL(new object[] { "SELECT 1" }, out dataOut, out error));
        }

        [Fact]
        public void ReconexionFallidaLanzaElErrorDelLogin()
        {
            Login("");
            ReiniciaServidor();
            object parametros = "";
            // The expected message is the login error, not "Sesion no iniciada", so the read after
            // the restart is expected to fail with the error from the failed login.
            Assert.Equal("Usuario no valido", Assert.Throws<COMException>(() => Leer("LEER", ref parametros)).Message);
        }

        [Fact]
        public void FallaDelServidorLlegaComoCOMException()
        {
            // No login happens here, so Sesion throws a FaultException, which should reach the
            // caller as a COMException with the same text.
            Assert.Equal("Sesion no iniciada", Assert.Throws<COMException>(() => server.AS_GetProviderNames()).Message);
        }

        [Fact]
        public void DisposeCierraElCanal()
        {
            Login("admin");
            server.Dispose();
            Assert.Contains("ObjectDisposedException", Assert.Throws<COMException>(() => server.BuscarFechaServidor()).Message);
        }
    }
}

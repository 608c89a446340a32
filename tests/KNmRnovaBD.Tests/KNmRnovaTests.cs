using System;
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
        }
    }
}

// Example: does the part of the Delphi MIDAS client (the COM host) with the real KNmRnova.
// KNmRnovaClient.exe <host:port> <service> <user> <password> <provider> <text> <sql>
using System;
using System.Linq;
using System.Text;
using KNmRnovaBD;

namespace KNmRnovaClient
{
    class Program
    {
        /// <summary>
        /// Reads args[0] through args[6] in order, so with fewer than seven arguments it throws
        /// IndexOutOfRangeException partway through, after the earlier calls have already run.
        /// </summary>
        static void Main(string[] args)
        {
            using (KNmRnova server = new KNmRnova())
            {
                server.Set_Appserver(args[0], args[1]);
                // ownerData is passed by reference to both provider calls below, and parametros
                // starts as DBNull.Value, not an array.
                object dataOut, ownerData = null, parametros = DBNull.Value;
                string txtError;
                int login = server.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out txtError);
                Console.WriteLine("ProgramLogin: " + login + " " + txtError);
                // A non-zero result ends the run before any provider call; txtError has already
                // been printed.
                if (login != 0)
                    return;

                int errorCount, recsOut;
                server.AS_ApplyUpdates(args[4], Encoding.UTF8.GetBytes(args[5]), -1, out errorCount, ref ownerData);
                Console.WriteLine("AS_ApplyUpdates: ErrorCount " + errorCount);
                object paquete = server.AS_GetRecords(args[4], -1, out recsOut, 0, null, ref parametros, ref ownerData);
                Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString((byte[])paquete));
                Console.WriteLine("AS_GetProviderNames: " + server.AS_GetProviderNames());
                Console.WriteLine("BuscarFechaServidor: " + server.BuscarFechaServidor());
                int generic = server.Generic(args.Cast<object>().ToArray(), out dataOut);
                Console.WriteLine("Generic: " + generic + " " + string.Join(" ", (object[])dataOut));
                int sql = server.EjecutarSQL(new object[] { args[6] }, out dataOut, out txtError);
                Console.WriteLine("EjecutarSQL: " + sql + " " + string.Join(" ", (object[])dataOut) + " " + txtError);
            }
        }
    }
}

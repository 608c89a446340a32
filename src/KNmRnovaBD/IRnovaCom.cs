/*
 * Declares the COM-visible contract, with a fixed GUID, that KNmRnova implements alongside
 * Midas.IAppServer. Through it COM clients pick the service endpoint, log a program in, run
 * generic, date, output, path, company and SQL operations, and receive array-shaped results
 * through object out parameters.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace KNmRnovaBD
{
    [Guid("C33D4444-E3BD-45AB-A515-5FAC6DA3A6E4")]
    [ComVisible(true)]
    public interface IRnovaCom
    {
        /// <summary>
        /// Must be called before any other member, because it builds the channel that every other
        /// call goes through.
        /// </summary>
        void Set_Appserver(string appServer, string serviceName);
        //------------------------------------------------------------
        //EXTENDIDOS PARA DLLS O PARA EXE -- MDI
        //------------------------------------------------------------
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        //------------------------------------------------------------
        //PROCESOS ESPECIFICOS
        //------------------------------------------------------------
        int Generic(object pDataIN, out object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        //QRYDM - DEVELOPER MASTER
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}

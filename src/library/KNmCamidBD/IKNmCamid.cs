/*
 * Declares the COM-visible contract for a client that sends login, query and processing calls to
 * an application server. Arguments are typed as Object so COM callers can pass variant arrays,
 * which the implementation casts to object[].
 */
namespace KNmCamidBD
{
    using System;
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    [Guid("FB750EED-9121-4FCE-BA6C-1139665C21C5")]
    public interface IKNmCamid
    {
        void Set_Appserver(string pStServidor, string pStPuerto);
        /// <summary>
        /// Returns a status code; InicializaServer in KNmCamid treats 1 as a failed login, with the
        /// reason in p_txtError.
        /// </summary>
        Int32 ProgramLogin(Object p_data_in, out Object p_data_out, out String p_txtError);
        Int32 Generic(Object pDataIN, out Object pDataOUT);
        DateTime BuscarFechaServidor();
        void ActualizarSalidas(String pStCodProg);
        void BuscarPathProgramaArreglo(Object pArrPrograma, String pStParams, String pStTipUsua, String pStCodUsua, out Object pDataOUT);
        int GenerarRMT(Object pDataIN);
        void AsignaEmpresa(Object pDataIN);
        int EjecutarSQL(Object pDataIN, out object pDataOUT, out string pStError);
        int Procesar(Object pDataIn, out object pDataOut, out string pStError);
        int Progreso(Object pDataIn, out object pDataOut, out string pStError);

    }
}

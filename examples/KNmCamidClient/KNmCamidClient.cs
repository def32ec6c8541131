// Does what a Delphi caller does over COM: connects, logs in and asks for the server's date.
namespace KNmCamidClient
{
    using System;
    using KNmCamidBD;

    public static class KNmCamidClient
    {
        /// <summary>
        /// Takes server, port, user and password in that order; fewer than four arguments throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static void Main(string[] args)
        {
            using (KNmCamid camid = new KNmCamid())
            {
                camid.Set_Appserver(args[0], args[1]);
                object dataOut;
                string txtError;
                int resultado = camid.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out txtError);
                // dataOut is joined when it is an array; any other value, null included, is first
                // wrapped in a one-item array.
                Console.WriteLine("ProgramLogin: " + resultado + " '" + txtError + "' " + string.Join(", ", dataOut as object[] ?? new[] { dataOut }));
                Console.WriteLine("BuscarFechaServidor: " + camid.BuscarFechaServidor());
            }
        }
    }
}

/*
 * Runs KNmCamid end to end against an in-process ServidorKactus host on a free loopback port.
 * xUnit builds a new instance for each test, so each test gets its own host from the constructor,
 * and Dispose aborts it. Conectar logs a client in. The tests then check what reaches the caller:
 * results, out and ref values, DBNull conversions, server faults as COMException, and recovery
 * once Reiniciar drops every server session.
 */
namespace KNmCamidBD.Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using KactusServer;
    using Xunit;

    public class KNmCamidTests : IDisposable
    {
        private readonly int puerto;
        private ServiceHost host;

        public KNmCamidTests()
        {
            // Binding port 0 lets the system pick a free port, which is read back and released
            // before the host takes it.
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            host = ServidorKactus.Abrir(puerto);
        }

        public void Dispose()
        {
            // Abort works whatever state the host is in, even after a test has already closed it,
            // and it doesn't wait for open sessions.
            host.Abort();
        }

        private void Reiniciar()
        {
            // Reopening on the same port lets existing clients reach the new host, which knows
            // none of the old per-session users or companies; the static package table is kept.
            host.Close();
            host = ServidorKactus.Abrir(puerto);
        }

        private KNmCamid Conectar(string usuario = "ana", string clave = "secreto")
        {
            KNmCamid camid = new KNmCamid();
            camid.Set_Appserver("localhost", puerto.ToString());
            object dataOut;
            string txtError;
            // The login result is ignored, so a rejected login still returns a client; some tests
            // rely on that to get a client without a session.
            camid.ProgramLogin(new object[] { usuario, clave }, out dataOut, out txtError);
            return camid;
        }

        [Fact]
        public void ProgramLogin_AceptaYRechaza()
        {
            KNmCamid camid = new KNmCamid();
            camid.Set_Appserver("localhost", puerto.ToString());
            object dataOut;
            string txtError;
            Assert.Equal(0, camid.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out txtError));
            Assert.Equal(new object[] { "ana" }, dataOut);
            Assert.Equal("", txtError);

            Assert.Equal(1, camid.ProgramLogin(new object[] { "", "x" }, out dataOut, out txtError));
            Assert.Equal("Usuario o clave no validos", txtError);

            // With the host closed, the test expects login to report failure as 1 instead of
            // throwing.
            host.Close();
            Assert.Equal(1, camid.ProgramLogin(new object[] { "ana", "secreto" }, out dataOut, out txtError));
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMExceptionConSuMensaje()
        {
            // Empty credentials are rejected and leave the session without a user, so Generic hits
            // the server's session check.
            KNmCamid camid = Conectar("", "");
            object dataOut;
            Assert.Equal("La sesion no ha sido iniciada", Assert.Throws<COMException>(() => camid.Generic(new object[] { 1 }, out dataOut)).Message);
        }

        [Fact]
        public void Midas_GuardaYDevuelveElPaquete()
        {
            KNmCamid camid = Conectar();
            byte[] paquete = { 1, 2, 3 };
            int errores, recs;
            object owner = null, parametros = DBNull.Value;
            // The server returns null here, and the test expects it as DBNull.Value.
            Assert.Equal(DBNull.Value, camid.AS_ApplyUpdates("clientes", paquete, -1, out errores, ref owner));
            Assert.Equal(0, errores);
            Assert.Equal(paquete, camid.AS_GetRecords("clientes", -1, out recs, 0, null, ref parametros, ref owner));
            Assert.Equal(1, recs);
            // Params went out as DBNull.Value, and the test expects it back as an empty string.
            Assert.Equal("", parametros);
            // The package table is static and shared by every host in the process, so other
            // providers may also be listed.
            Assert.Contains("clientes", ((string)camid.AS_GetProviderNames()).Split(','));
            Assert.Equal(paquete, camid.AS_GetParams("clientes", ref owner));
            Assert.Equal("fila", camid.AS_RowRequest("clientes", "fila", 0, ref owner));
            // The server echoes the first element of Data, so this shows DBNull.Value arriving
            // there as an empty string.
            Assert.Equal("", camid.AS_DataRequest("clientes", DBNull.Value));
            parametros = "p";
            camid.AS_Execute("clientes", "select 1", ref parametros, ref owner);
            Assert.Equal("select 1", owner);
        }

        [Fact]
        public void Generic_DevuelveLoRecibido()
        {
            KNmCamid camid = Conectar();
            object dataOut;
            Assert.Equal(2, camid.Generic(new object[] { "a", 1 }, out dataOut));
            Assert.Equal(new object[] { "a", 1 }, dataOut);
            // A DBNull input is expected to reach the server as a one-element array holding an
            // empty string.
            Assert.Equal(1, camid.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, dataOut);
        }

        [Fact]
        public void BuscarFechaServidor_DevuelveLaFechaDelServidor()
        {
            DateTime antes = DateTime.Now.AddSeconds(-1);
            Assert.InRange(Conectar().BuscarFechaServidor(), antes, DateTime.Now.AddSeconds(1));
        }

        [Fact]
        public void AsignaEmpresa_LlegaAActualizarSalidas()
        {
            KNmCamid camid = Conectar();
            StringWriter salida = new StringWriter();
            // The server writes to Console in this same process, so redirecting it captures the
            // line that ActualizarSalidas prints.
            Console.SetOut(salida);
            camid.AsignaEmpresa(new object[] { "EMP1" });
            camid.ActualizarSalidas("NOM001");
            // Both values come from one server session: the user from Conectar's login, and the
            // company from AsignaEmpresa.
            Assert.Contains("Salidas de NOM001 para ana en EMP1", salida.ToString());
        }

        [Fact]
        public void BuscarPathProgramaArreglo_DevuelveElArreglo()
        {
            object dataOut;
            Conectar().BuscarPathProgramaArreglo(new object[] { "NOM001", "NOM002" }, "", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "NOM001", "NOM002" }, dataOut);
        }

        [Fact]
        public void GenerarRMT_DevuelveElResultado()
        {
            Assert.Equal(3, Conectar().GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL_Procesar_Progreso_DevuelvenLoRecibido()
        {
            KNmCamid camid = Conectar();
            object dataOut;
            string error;
            Assert.Equal(0, camid.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, dataOut);
            Assert.Equal(0, camid.Procesar(new object[] { "p" }, out dataOut, out error));
            Assert.Equal(new object[] { "p" }, dataOut);
            Assert.Equal(0, camid.Progreso(new object[] { 50 }, out dataOut, out error));
            Assert.Equal(new object[] { 50 }, dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            KNmCamid camid = Conectar();
            camid.Dispose();
            Assert.Throws<COMException>(() => camid.BuscarFechaServidor());
        }

        [Fact]
        public void SesionPerdida_SeReintentaConNuevoLogin()
        {
            KNmCamid registros = Conectar(), sql = Conectar(), generico = Conectar();
            Reiniciar();
            int recs;
            object owner = null, parametros = "x", dataOut;
            string error;
            // After the restart, the server has no user for these sessions, so success here means
            // a fresh login happened; no package is stored under this name, so null and 0 come
            // back.
            Assert.Null(registros.AS_GetRecords("sin paquete", -1, out recs, 0, "", ref parametros, ref owner));
            Assert.Equal(0, recs);
            Assert.Equal(0, sql.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            // Generic is expected not to recover, and to report the inactivity message instead.
            Assert.Contains("El tiempo de inactividad ha sido superado", Assert.Throws<COMException>(() => generico.Generic(new object[] { 1 }, out dataOut)).Message);
        }

        [Fact]
        public void SesionPerdida_NuevoLoginRechazado()
        {
            KNmCamid camid = Conectar("ana", "");
            Reiniciar();
            int recs;
            object owner = null, parametros = "x";
            // The stored password is empty, so the fresh login after the restart is rejected, and
            // its message surfaces as COMException.
            Assert.Equal("Usuario o clave no validos", Assert.Throws<COMException>(() => camid.AS_GetRecords("clientes", -1, out recs, 0, "", ref parametros, ref owner)).Message);
        }
    }
}

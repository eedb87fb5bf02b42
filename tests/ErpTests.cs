using System;
using System.Data;
using DokumentLibrary;
using Xunit;

namespace DokumentLibrary.Tests
{
    public class ErpTests : BazaTest
    {
        [Fact]
        public void PolaczSql_OpensConn_AndAServerThatIsNotThereGivesFalse()
        {
            Assert.Equal(ConnectionState.Open, Erp.conn.State);
            Assert.False(Erp.PolaczRemoteSql("127.0.0.1,1", TestErp.Baza, "sa", "x"));
            Assert.NotEqual(ConnectionState.Open, Erp.remoteConn.State);
            Erp.remoteConn = null;
            Assert.True(Erp.PolaczRemoteSql(Schemat(3, 12)));
            Assert.Same(Erp.conn, Erp.remoteConn);
        }
    }
}

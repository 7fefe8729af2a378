using System;
using System.IO;
using Xunit;

namespace Sellador.Tests
{
    public class SelladorTests
    {
        [Fact]
        public void FicheroInexistenteSeEnvuelveEnException()
        {
            var destino = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");

            var ex = Assert.Throws<Exception>(() => Sellador.SellaRegistro(
                false, Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf"), destino,
                "ENTRADA", "BELTERIA", DateTime.Today, "1", null, "", 10, 10,
                Sellador.Esquinas.SUPERIOR_DERECHA));

            Assert.NotNull(ex.InnerException);
            Assert.StartsWith(ex.InnerException.Message, ex.Message);
        }
    }
}

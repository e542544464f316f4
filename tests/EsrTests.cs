using System;
using ralnotra.Utils.ESR;
using Xunit;

namespace IxreTro.Tests
{
    public class EsrTests
    {
        [Fact]
        public void BuildsAnAmountLineAndReadsItBack()
        {
            var esr = new ESRCodeLine { Amount = 172.50, RefNo = "12345", ClientNo = "01-162-8" };
            string line = esr.CodeLine;

            var read = new ESRCodeLine { CodeLine = line };
            Assert.Equal(172.50, read.Amount);
            Assert.Equal(esr.RefNo, read.RefNo);
            Assert.Equal("010001628", read.ClientNo);
        }
    }
}

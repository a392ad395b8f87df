/*
 * Checks ConnectionStatus error handling: which codes have message text, which retry policy
 * canConnect gives each code, and that JellyException keeps the message and code it was built
 * with.
 */
using System;
using PelteTra;
using Xunit;

namespace PelteTra.Tests
{
    public class ConnectionTests
    {
        [Fact]
        public void ErrorTextIsRussianMessageAndEmptyForOkDisconnectAndUnknown()
        {
            ConnectionStatus status = new ConnectionStatus();
            status.errorCode = ConnectionStatus.ErrorCode.UNAUTHORIZED;
            // The test copies getErrorText's result into errorText itself, so the assertions check
            // stored values rather than any link between the fields.
            status.errorText = ConnectionStatus.getErrorText(status.errorCode);
            status.systemCode = 5;

            Assert.Equal("Неверное имя пользователя или пароль", status.errorText);
            Assert.Equal(ConnectionStatus.ErrorCode.UNAUTHORIZED, status.errorCode);
            Assert.Equal(5, status.systemCode);
            Assert.Equal(String.Empty, ConnectionStatus.getErrorText(ConnectionStatus.ErrorCode.OK));
            Assert.Equal(String.Empty, ConnectionStatus.getErrorText(ConnectionStatus.ErrorCode.USER_DISCONNECT));
            // 42 matches no named code, and like OK and USER_DISCONNECT it yields an empty string
            // rather than an exception.
            Assert.Equal(String.Empty, ConnectionStatus.getErrorText((ConnectionStatus.ErrorCode)42));
        }

        [Fact]
        public void CanConnectGivesSingleSeveralOrKeepTrying()
        {
            // Two codes are checked per policy; OK gets the same CONNECT_OR_DIE answer as
            // UNAVAILABLE.
            Assert.Equal(ConnectionStatus.CanConnect.SINGLE_TRY, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.UNAUTHORIZED));
            Assert.Equal(ConnectionStatus.CanConnect.SINGLE_TRY, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.USERINACTIVE));
            Assert.Equal(ConnectionStatus.CanConnect.SEVERAL_TRY, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.DENIED));
            Assert.Equal(ConnectionStatus.CanConnect.SEVERAL_TRY, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.FORBIDDEN));
            Assert.Equal(ConnectionStatus.CanConnect.CONNECT_OR_DIE, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.UNAVAILABLE));
            Assert.Equal(ConnectionStatus.CanConnect.CONNECT_OR_DIE, ConnectionStatus.canConnect(ConnectionStatus.ErrorCode.OK));
        }

        [Fact]
        public void JellyExceptionCarriesMessageAndCode()
        {
            // Wrapping the throwing lambda in new Action picks the Action overload of
            // Assert.Throws, which returns the caught exception for the checks below.
            JellyException caught = Assert.Throws<JellyException>(new Action(() => { throw new JellyException("Отказано", -1005); }));
            Assert.Equal("Отказано", caught.Message);
            Assert.Equal(-1005, caught.errorCode);
            // The parameterless constructor leaves errorCode at 0.
            Assert.Equal(0, new JellyException().errorCode);
        }
    }
}

using System;

namespace PelteTra
{
    public struct ConnectionStatus
    {
        public enum ErrorCode
        {
            OK = 0,
            INTERNAL = -1,                //внутренняя ошибка
            WIN32ERR = -2,                //ошибка при вызове WinApi функции, см GetLastError()
            WINSOCKERR = -3,              //ошибка при сокетном вызове ,см WSAGetLastError()
            NORESOURCES = -4,                //закончились какие-то ресурсы, может помочь попытка повторения после задержки
            RECURSION = -5,                //попытка относится к сетевому вызову, уже находящемуся в стеке
                                            //browse net
            LOOKUP_FAILED = -1000,        //ошибка при поиске сервера
            BAD_SERVER_RESPONSE = -1001,  //ошибка в ответе
            UNAUTHORIZED = -1002,         //неверный юзер или пароль
            FORBIDDEN = -1003,            //запрещенное действие для данного юзера	
            SERVER_CLOSED_CONNECTION = -1004, //соединение закрыто сервером = сервер приказал нам долго жить
            DENIED = -1005,               //отказ сервера, см SSE_JellyServerMsg::getError()
            UNAVAILABLE = -1006,          //сервер временно недоступен
            USERINACTIVE = -1007,         //учетная запись отключена

            USER_DISCONNECT = -1049856, // отключение отдельного пользователя (сообщение в сторону SmartSERVER)
        };

        private String _errorText;
        private ErrorCode _errorCode;
        private Int32 _systemCode;

        public String errorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }
        public ErrorCode errorCode
        {
            get { return _errorCode; }
            set { _errorCode = value; }
        }
        public Int32 systemCode
        {
            get { return _systemCode; }
            set { _systemCode = value; }
        }

        /// <summary>
        /// Gives the Russian user message for a code. OK, USER_DISCONNECT and unknown codes return
        /// an empty string.
        /// </summary>
        public static String getErrorText(ErrorCode errCode)
        {
            switch (errCode)
            {
                case ErrorCode.USERINACTIVE:
                    return "Пользователь заблокирован";
                case ErrorCode.UNAVAILABLE:
                    return "Сервер недоступен";
                case ErrorCode.DENIED:
                    return "Отказано";
                case ErrorCode.SERVER_CLOSED_CONNECTION:
                    return "Соединение закрыто сервером";
                case ErrorCode.FORBIDDEN:
                    return "Запрещено";
                case ErrorCode.UNAUTHORIZED:
                    return "Неверное имя пользователя или пароль";
                case ErrorCode.BAD_SERVER_RESPONSE:
                    return "Неверный ответ сервера";
                case ErrorCode.LOOKUP_FAILED:
                    return "Сервер не найден";
                case ErrorCode.RECURSION:
                    return "Рекурсия";
                case ErrorCode.NORESOURCES:
                    return "Нет ресурсов";
                case ErrorCode.WINSOCKERR:
                    return "Сетевая ошибка";
                case ErrorCode.WIN32ERR:
                    return "Ошибка приложения";
                case ErrorCode.INTERNAL:
                    return "Внутренняя ошибка";
                default:
                    return String.Empty;
            }
        }

        /// <summary>
        /// Retry advice after a failure: try once, retry a few times, or keep retrying.
        /// </summary>
        public enum CanConnect { SINGLE_TRY, SEVERAL_TRY, CONNECT_OR_DIE };

        /// <summary>
        /// Bad credentials or a disabled account get a single try, since repeating cannot succeed.
        /// Server refusals allow several tries. Every other code, including OK, means keep
        /// connecting.
        /// </summary>
        public static CanConnect canConnect(ErrorCode errCode)
        {
            switch (errCode)
            {
                case ErrorCode.UNAUTHORIZED:
                case ErrorCode.USERINACTIVE:
                    return CanConnect.SINGLE_TRY;
                case ErrorCode.DENIED:
                case ErrorCode.SERVER_CLOSED_CONNECTION:
                case ErrorCode.FORBIDDEN:
                    return CanConnect.SEVERAL_TRY;
                default:
                    return CanConnect.CONNECT_OR_DIE;
            }
        }
    }
}

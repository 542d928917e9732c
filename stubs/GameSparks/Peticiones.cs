// Stand-in for the GameSparks SDK requests (GameSparks.Api.Requests): each is answered by the
// in-process stand-in server (ServidorGS) and its callback runs on a later frame, as a network
// answer would.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>Sends an event key with attributes to the server's script for that key.</summary>
    public class LogEventRequest
    {
        private string clave;
        private readonly Dictionary<string, object> atributos = new Dictionary<string, object>();

        public LogEventRequest SetEventKey(string clave)
        {
            this.clave = clave;
            return this;
        }

        public LogEventRequest SetEventAttribute(string nombre, int valor) => Atributo(nombre, valor);
        public LogEventRequest SetEventAttribute(string nombre, long valor) => Atributo(nombre, valor);
        public LogEventRequest SetEventAttribute(string nombre, string valor) => Atributo(nombre, valor);

        private LogEventRequest Atributo(string nombre, object valor)
        {
            atributos[nombre] = valor;
            return this;
        }

        public void Send(Action<LogEventResponse> callback)
        {
            GSData datos = ServidorGS.Evento(clave, atributos);
            var respuesta = new LogEventResponse { HasErrors = datos == null, ScriptData = datos };
            ServidorGS.Responder(() => callback(respuesta));
        }
    }

    /// <summary>
    /// Signs in the account bound to this device (created on first use with the display name). The
    /// device id is kept in PlayerPrefs "GSDeviceId".
    /// </summary>
    public class DeviceAuthenticationRequest
    {
        private string nombre;

        public DeviceAuthenticationRequest SetDisplayName(string nombre)
        {
            this.nombre = nombre;
            return this;
        }

        public void Send(Action<AuthenticationResponse> callback)
        {
            AuthenticationResponse respuesta = ServidorGS.Autenticar(nombre);
            ServidorGS.Responder(() => callback(respuesta));
        }
    }
}

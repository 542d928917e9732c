// Stand-in for GameSparks.Core.GSData (GameSparks SDK): the JSON object a GameSparks response carries,
// read by key. Backed by a Newtonsoft JObject.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public class GSData
    {
        private readonly JObject objeto;

        public GSData(JObject objeto)
        {
            this.objeto = objeto;
        }

        /// <summary>The fields by name, in the order they were stored.</summary>
        public IDictionary<string, object> BaseData => objeto.Properties().ToDictionary(p => p.Name, p => (object)p.Value);

        public string JSON => objeto.ToString(Formatting.None);

        private JToken Valor(string clave)
        {
            JToken valor = objeto[clave];
            return valor == null || valor.Type == JTokenType.Null ? null : valor;
        }

        public int? GetInt(string clave) => (int?)Valor(clave);

        public long? GetLong(string clave) => (long?)Valor(clave);

        public bool? GetBoolean(string clave) => (bool?)Valor(clave);

        public string GetString(string clave) => (string)Valor(clave);

        public GSData GetGSData(string clave) => Valor(clave) is JObject o ? new GSData(o) : null;

        public List<GSData> GetGSDataList(string clave) =>
            Valor(clave) is JArray a ? a.OfType<JObject>().Select(o => new GSData(o)).ToList() : null;

        public List<int> GetIntList(string clave) =>
            Valor(clave) is JArray a ? a.Select(t => (int)t).ToList() : null;
    }
}

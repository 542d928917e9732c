using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

//Permite guardar en json los campos privados de las clases, no solo los publicos
public class SerializarCamposPrivados : DefaultContractResolver
{
    protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
    {
        return type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .Select(campo => { JsonProperty propiedad = CreateProperty(campo, memberSerialization); propiedad.Readable = true; propiedad.Writable = true; return propiedad; })
            .ToList();
    }
}

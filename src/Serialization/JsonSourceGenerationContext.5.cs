using System.Text.Json.Serialization;
using QuareFen.BrivoVia.Data;

namespace QuareFen.BrivoVia.Serialization;

[JsonSerializable(typeof(BrivoViaCachedData2))]
public partial class JsonSourceGenerationContext : JsonSerializerContext
{
}

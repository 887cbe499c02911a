using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using QuareFen.BrivoVia.Data;


namespace QuareFen.BrivoVia.Serialization
{
    [JsonSerializable(typeof(BrivoViaCachedData2))]
    public partial class JsonSourceGenerationContext : JsonSerializerContext
    {
    }
}

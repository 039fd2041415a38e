/*
 * Callback type carrying an engage response body, status code and error.
 */
namespace DeltaDNA
{
    public delegate void EngageResponse(string response, int statusCode, string error);
}

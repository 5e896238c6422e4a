using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace wheathernaviapp1
{
    public class DataService
    {
        // One client for the whole app, so repeated lookups reuse its connections.
        static readonly HttpClient httpClient = new HttpClient();

        /*
         This part consists of the static function that gets the json file from the url created below
         when the location or the searched location is submitted
         */
        public static async Task<JContainer> getDataFromService(string queryString)
        {
            // The response is disposed on return; GetAsync does not throw on an error status, so
            // error bodies are parsed too.
            using var httpResponse = await httpClient.GetAsync(queryString);
            JContainer JObj = null;
            if (httpResponse != null)
            {
                // .Result blocks until the body is read; the result is null if the JSON is not an
                // object or array.
                JObj = JsonConvert.DeserializeObject(httpResponse.Content.ReadAsStringAsync().Result) as JContainer;
            }
            return JObj;

        }




        // This part defines the two types of measurement 
        public enum Units { Imperial, Metric };
    }
}

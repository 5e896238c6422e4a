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

        /*
         This part consists of the static function that gets the json file from the url created below
         when the location or the searched location is submitted
         */
        public static async Task<JContainer> getDataFromService(string queryString)
        {
            // A new HttpClient per call, never disposed; GetAsync does not throw on an error
            // status, so error bodies are parsed too.
            var httpResponse = await new HttpClient().GetAsync(queryString);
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

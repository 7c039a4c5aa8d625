/*
 * Schedules a push notification for this player each time the object is enabled. It builds a JSON
 * body with the app id, the stored player id, platform flags, a send time offset from now, and a
 * fixed title and message. It then POSTs the body to Url, blocks while reading the response, and
 * logs the message of any WebException.
 */
using UnityEngine;
using System;
using System.Net;
using System.IO;
using System.Text;

public class SendPushRequest : MonoBehaviour
{
    public string Url = "https://gamethrive.com/api/v1/notifications";
    public string AppId;
    public string TemplateId;
    public int SendAfterHours;
    public int SendAfterMinutes;
    void OnEnable(){
        string title = "This is your push notification title"; //Add Title Text View value you want to assign
        string message = "This is your push notification message"; //Add Message Text View value you want to assign
        bool isIOS = false;  
        bool isAndroid = true;
        
        string gamethrive_ID = PlayerPrefs.GetString("PlayerID");
        
        HttpWebRequest request = WebRequest.Create(Url) as HttpWebRequest;
        request.KeepAlive = true;
        request.Method = "POST";
        request.ContentType = "application/json";
        request.Headers.Add("authorization", "Basic YOUR_REST_API_KEY");
        // Formats local time with weekday, month, day, year, time and a GMT offset; zz gives
        // signed hours and the literal 00 fills in the minutes, so a +2 hour zone yields GMT+0200.
        var sendSchedule = DateTime.Now.AddHours(SendAfterHours).AddMinutes(SendAfterMinutes).ToString("ddd MMM dd yyyy HH:mm:ss G\\MTzz00");
        // bool.ToString gives "True" or "False", so the flags are lowercased to form valid JSON
        // literals.
        string strJsonBody = "{\"app_id\": \"" +AppId+ "\"," + 								
                    "\"include_player_ids\": [\"" + gamethrive_ID + "\"]," +
                    "\"isAndroid\": " + isAndroid.ToString().ToLower() + "," +
                    "\"isIos\":" + isIOS.ToString().ToLower() +"," +
                    "\"send_after\": \"" + sendSchedule + "\"," +
                    "\"contents\": {\"en\": \"" + message + "\"}," +
                    "\"headings\": {\"en\": \"" + title + "\"}" +
                  "}";
        byte[] charBody = System.Text.Encoding.UTF8.GetBytes(strJsonBody);
           
        // The length is taken from the UTF-8 bytes rather than the string, because non-ASCII text
        // in the body takes more than one byte per character.
        request.ContentLength = charBody.Length;    



        string responseContent = null;

        try
        {
            using (var writer = request.GetRequestStream())
            {
                writer.Write(charBody, 0, charBody.Length);
            }
            using (var response = request.GetResponse() as HttpWebResponse)
            {
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    responseContent = reader.ReadToEnd();
                }
            }
        }
        catch (WebException ex)
        {
            Debug.Log(ex.Message);
        }

    }
}

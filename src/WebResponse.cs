/*
 * Holds a response's integer error code and its message text in public fields.
 */
using UnityEngine;
using GeoLib;
using LitJson;

public class WebResponse {
   public int errorCode;
    public string message;
}

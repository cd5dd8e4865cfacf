/*
 * Holds the token set returned after authentication as plain public fields.
 */
using UnityEngine;

public class AuthenticationResponse : GeneralWebSocketMessage
{
    public string accessToken;
    public int expiresIn;
    public string refreshToken;
    public string scope;
    public string tokenType;
}

/*
 * Turns the game server's WWW responses into client state. Most handlers return at once unless
 * headers arrived, read the HTTP code from the STATUS header through parseResponseCode, and on 200
 * decode the body with JSON.JsonDecode and branch on its "status" string. A success branch copies
 * server figures (gold, oil, gems, ids, timers) into the GameManager passed in or into
 * GameManager.Instance and the other manager singletons, and usually ends with updateUiNumbers so
 * the HUD shows them. A failure branch shows the server's "message" as a toast, or a fixed text
 * when there is none. Login runs through handleLoginResult, handleGoogleTokenCheckResult and
 * handleRegisterResult, which store the login token and open the web socket. Timers are in
 * seconds, taken either from PatchManager build tables or from a server end time in milliseconds
 * minus GetTimeStamp.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Linq;
using LitJson;
/// <summary>
/// Every member is static, so callers use the class name and need no instance, even though it
/// derives from MonoBehaviour. Values read from decoded hashtables are unboxed with direct casts
/// such as (int) or (long), so a field boxed as another numeric type, or absent (null) where a
/// value type is expected, throws InvalidCastException or NullReferenceException.
/// </summary>
public class ResultHandler : MonoBehaviour {

    /// <summary>
    /// Handles the login response. logged_in saves the token, may start Google Play sign-in and
    /// opens the web socket. maintenance shows a closing dialog with the minutes left.
    /// not_registered registers or runs the offline tutorial profile. require_update shows an
    /// update dialog. Any other status becomes an error toast. A 503 becomes a maintenance dialog,
    /// and every other code is ignored.
    /// </summary>
    public static void handleLoginResult ( WWW www , GameManager gameManager ) {
        // With no headers at all the method does nothing and gives the player no feedback; the
        // same guard opens almost every handler below.
        if ( www.responseHeaders.Count > 0 ) {
            // responseHeaders is a Dictionary, so a response without a STATUS key throws
            // KeyNotFoundException here instead of falling through. A status line such as
            // "HTTP/1.1 200 OK" parses to 200.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {

                // The as-cast yields null when the body's top-level JSON is not an object, which
                // is why each status test below first checks decoded for null.
                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                Debug.Log ( www.text );
                // Equals is called on the boxed status value, so a body object without a "status"
                // key throws NullReferenceException here.
                if ( decoded != null && decoded [ "status" ].Equals ( "logged_in" ) ) {
                    //log in Successful

                    PlayerPrefs.SetString ( "token" , (string)decoded [ "loginToken" ] + string.Empty );
                    // PlayerPrefs.Save writes the token to disk now rather than waiting for a
                    // normal application quit, so a crash right after login still leaves it
                    // stored.
                    PlayerPrefs.Save ();
                    // The login path passes 60 to setSplashBar, while handleRegisterResult passes
                    // 30 for the same step after registration.
                    gameManager.setSplashBar ( 60 );
                    // The preference defaults to 0, so Google Play sign-in is tried until the
                    // player declines the account-switch dialog in handleGoogleTokenCheckResult,
                    // which stores 1 here.
                    if ( PlayerPrefs.GetInt("NotWantGooglePlay",0) == 0 ) {
                        // Authenticate is asynchronous: the lambda runs later with b as the
                        // success flag, and the message string s is ignored. InitiateConnection
                        // below runs without waiting for it.
                        Social.localUser.Authenticate ( ( bool b , string s ) => {
                            if ( b ) {
                                // The platform is activated before GetUserId is read. The id is
                                // kept in gpidToken, which handleGoogleTokenCheckResult later
                                // saves or clears depending on the server's answer.
                                PlayGamesPlatform.Activate ();
                                GameManager.Instance.gpidToken = PlayGamesPlatform.Instance.GetUserId ();
                                // Failed sign-in takes the empty else branch, so login continues
                                // without Google Play.
                                GameManager.Instance.sendCheckGoogleTokenRequest();
                            } else {
                            }
                        } );

                    }
                    // The socket gets the token straight from the decoded response rather than the
                    // copy just saved in PlayerPrefs; both hold the same string.
                    WebSocketManager.Instance.InitiateConnection ( (string)decoded [ "loginToken" ] );

                }
                else if ( decoded != null && decoded [ "status" ].Equals ( "maintenance" ) ) {
                    // For maintenance the server puts the minutes in "message" as a string.
                    // Convert.ToInt32 turns "15" into 15, returns 0 for a null string and throws
                    // FormatException for text that is not a number.
                    string arz = (string)decoded [ "message" ];
                    int aa = Convert.ToInt32 ( arz );
                    // The flag is set before the dialog opens, so code reading
                    // GameManager.Instance.maintenace sees maintenance mode while the dialog is
                    // visible.
                    GameManager.Instance.maintenace = true;
                    // IsRTL picks between a right-to-left message and an English one. Both embed
                    // the same minute count, for example 15 gives "Server is on maintenance until
                    // next 15 minutes".
                    gameManager.showCloseDialogWithText ( LanguageManager.Instance.IsRTL() ? " سرور تا " + aa + "دقیقه دیگر در بروزرسانی است " : "Server is on maintenance until next " + aa+" minutes" );

                }
                else if ( decoded != null && decoded [ "status" ].Equals ( "not_registered" ) ) {
                    // An unregistered player is also offered Google Play sign-in, so an account
                    // tied to that id can be found before a new one is made.
                    if ( PlayerPrefs.GetInt ( "NotWantGooglePlay" , 0 ) == 0 ) {
                        Social.localUser.Authenticate ( ( bool b , string s ) => {
                            if ( b ) {
                                PlayGamesPlatform.Activate ();
                                GameManager.Instance.gpidToken = PlayGamesPlatform.Instance.GetUserId ();
                                GameManager.Instance.sendCheckGoogleTokenRequest();
                            } else {
                            }
                        } );

                    }
                    // Only a log line; registration itself depends on the tutorial state checked
                    // next.
                    Debug.Log ( " first Time !!! :-)" );
                    // Contains tests for a substring, so any stored state holding the character 8
                    // sends the real register request: "#8" does, and so would "#18". With the
                    // default "#0" the tutorial branch runs instead.
                    if ( PlayerPrefs.GetString ( "newTutorialState" , "#0" ).Contains ( "8" ) ) {
                        // sendRegisterRequest is on GameManager; its reply reaches
                        // handleRegisterResult, which stores the new token.
                        gameManager.sendRegisterRequest ();

                    }
                    else {
                        // The tutorial player gets a locally built profile and castle, passed
                        // through the same WebSocketManager handlers that real server data uses,
                        // so no server account exists yet.
                        PlayerProfileResponse response = TutorialHandler.PreparePlayerFakeProfile();
                        // The generic type argument tells handleGetProfileWSReq how to treat the
                        // object. The false argument is passed on unchanged.
                        WebSocketManager.Instance.handleGetProfileWSReq<PlayerProfileResponse>( response , false);
                        // The castle comes after the profile, the same order the two fake
                        // responses are built in TutorialHandler.
                        WebSocketManager.Instance.handleGetCastleWSReq(TutorialHandler.PrepareFakeCastleResponse());
                    }

                }
                else if (decoded != null && decoded[ "status" ].Equals ( "require_update" ) ) {
                    // require_update only opens a closing dialog with a localised "new version"
                    // text; nothing else changes.
                    gameManager.showCloseDialogWithText ( LanguageManager.Instance.IsRTL() ? "خبر های خوب !نسخه جدید منتشر شد!" : "Good NEWS!! New Version is Available" );
                } else {

                    // Any other status, including a body whose status is unknown, shows the
                    // server's message if one is present.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // A fixed error toast, used when the server sends no message.
                        gameManager.showToast ( "خطا در دریافت اطلاعات" , true );
                    }
                    // Only a log; login does not go on from this branch.
                    Debug.Log ( "unhandled type or not registered ... " );
                }
            } else if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) ==503 ) {

                // A 503 is decoded too, but the server text is not shown: any message gives the
                // fixed English maintenance dialog.
                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                if ( decoded [ "message" ] != null ) {
                    // A close dialog rather than a toast, so the player cannot go on while the
                    // server is down.
                    gameManager.showCloseDialogWithText ("Server is in Maintenance..!");
                } else {
                    // The same fixed error toast as the 200 path when the 503 body has no message.
                    gameManager.showToast ( "خطا در دریافت اطلاعات" , true );
                }
                

            } 
            
        }
    }

    /// <summary>
    /// Resends purchases kept in PlayerPrefsX after a crash or a failed request. Rows in "purchase"
    /// go to sendAddGemByCafeRequest and rows in "gp_tokens" to sendAddGemByGoogleRequest;
    /// handleCafeResult removes a "purchase" row once the server confirms it.
    /// </summary>
    public static void checkPurchases ( GameManager gameManager ) {
        // The default value "-1" and size 1 make a missing key come back as a one-slot array.
        // Because the loop starts at 1, slot 0 is never sent, and a fresh install sends nothing.
        string [] purchases = PlayerPrefsX.GetStringArray ( "purchase" , "-1" , 1 );
        // Each row is split twice; a row without a space has no index 1 and throws
        // IndexOutOfRangeException, which stops every later row too.
        for ( int i = 1 ; i < purchases.Length ; i++ ) {
            string row = purchases [ i ];
            // "purchase" rows are stored as "token sku", so for "abc123 gem_pack" the sku is
            // "gem_pack" and the token "abc123". handleCafeResult removes rows by rebuilding
            // exactly this string.
            string sku = row.Split ( ' ' ) [ 1 ];
            string token = row.Split ( ' ' ) [ 0 ];
            // The sku goes first and the token second here, the reverse of the stored row.
            gameManager.sendAddGemByCafeRequest ( sku , token );
        }


        // "gp_tokens" rows use the opposite field order, "sku gameToken", so the indexes below are
        // swapped compared with the loop above.
        purchases = PlayerPrefsX.GetStringArray ( "gp_tokens" , "-1" , 1 );
        for ( int i = 1 ; i < purchases.Length ; i++ ) {
            string row = purchases [ i ];
            // Logs each pending Google purchase row before it is split.
            Debug.Log ( "Found a purchase : " + purchases [ i ] );
      
            // The second field is the game token; for "gem_pack xyz" that is "xyz".
            string gameToken = row.Split ( ' ' ) [ 1 ];

            // The first field is the sku.
            string sku = row.Split ( ' ' ) [ 0 ];
            // This call takes the token first and the sku second.
            gameManager.sendAddGemByGoogleRequest ( gameToken , sku );
        }

    }

    /// <summary>
    /// Checks whether the Google Play id already belongs to a server account. okay from a different
    /// device asks the player to switch accounts; not_found and gp_error go on to an ordinary login
    /// with different flags; anything else shows a toast.
    /// </summary>
    public static void handleGoogleTokenCheckResult ( WWW www , GameManager gameManager ) {

        // No headers means nothing happens, so login does not continue along this path.
        if ( www.responseHeaders.Count > 0 ) {
            // Any HTTP code other than 200 is ignored, with no toast and no retry.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                // The static flag is raised for every 200 reply, before the status is looked at,
                // so it is also true when the status is an error.
                isRegisterd = true;
                //success - parse data here
                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the raw body before it is interpreted.
                Debug.Log ( www.text );
                // okay means the id is linked to an account; comparing the stored deviceId decides
                // whether that account belongs to this device.
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // A matching device id takes the empty branch: the player is already on that
                    // account and nothing changes.
                    if ( WebServiceUtil.getAndroidDeviceId () == (string)decoded [ "deviceId" ] ) {
                    }
                    else {
                        // GameObject.Find returns only active objects, so a scene without an
                        // active "yesNo" object throws NullReferenceException before the dialog
                        // opens. The first lambda is the accept action, the second the decline
                        // action, and the text shows the other account's nickname and level.
                        GameObject.Find ( "yesNo" ).GetComponent<yesNoHandler> ().ShowYesNoDialog ( ( ) => {
                            // Accept: the Google id is saved as gpTokenScenario before ResetGame,
                            // so the value is already in PlayerPrefs when the game restarts.
                            PlayerPrefs.SetString ( "gpTokenScenario" , GameManager.Instance.gpidToken );
                            // ResetGame is on GameManager.Instance; the saved gpTokenScenario is
                            // left for the code that runs after it.
                            GameManager.Instance.ResetGame ();
                        } , ( ) => {
                            //never accept again 
                            PlayerPrefs.SetInt ( "NotWantGooglePlay" , 1 );
                            // Decline: NotWantGooglePlay is stored as 1, so handleLoginResult
                            // never starts Google sign-in again, and login carries on with both
                            // flags true.
                            GameManager.Instance.sendLoginRequest ( true , true );
                        } , "Do you want to continue this account? \n" + (string)decoded [ "nickName" ] + " level: " + (int)decoded [ "level" ] , false );
                    }

                } else if ( decoded != null && decoded [ "status" ].Equals ( "not_found" ) ) {
                    // not_found means no account is tied to this Google id; login goes on with
                    // flags true and false and gpidToken kept.
                    GameManager.Instance.sendLoginRequest ( true , false );

                } else if ( decoded != null && decoded [ "status" ].Equals ( "gp_error" ) ) {
                    // gp_error clears gpidToken before logging in with both flags false, so no
                    // Google id travels with that request.
                    GameManager.Instance.gpidToken = string.Empty;
                    // Both flags false for the gp_error path.
                    GameManager.Instance.sendLoginRequest ( false , false );

                } else {

                    // Fallback for any other status: the server message, or the fixed error text
                    // below.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در دریافت اطلاعات" , true );
                    }
                    // The log text is shared with several other handlers.
                    Debug.Log ( "unhandled type or not registered ... " );
                }
            }
        }
    }

    /// <summary>
    /// Handles the reply to sendRegisterRequest. registered stores the new token, moves the splash
    /// bar, opens the web socket and resets singlePlayerData; any other status shows a toast.
    /// </summary>
    public static void handleRegisterResult ( WWW www , GameManager gameManager ) {

        // No headers means no action at all.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed; other codes are ignored silently.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                // Set on every 200, before the status is checked, as in
                // handleGoogleTokenCheckResult.
                isRegisterd = true;
                //success - parse data here
                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the raw register body.
                Debug.Log ( www.text );
                // Only "registered" counts as success.
                if ( decoded != null && decoded [ "status" ].Equals ( "registered" ) ) {
                    // Appending string.Empty turns a null token into "", so PlayerPrefs.SetString
                    // always gets a non-null string.
                    PlayerPrefs.SetString ( "token" , (string)decoded [ "loginToken" ] + string.Empty );
                    // Writes the token to disk before the connection starts.
                    PlayerPrefs.Save ();
                    // Register uses splash value 30, login uses 60.
                    gameManager.setSplashBar ( 30 );
                    // The socket opens with the token from the response, as in the login path.
                    WebSocketManager.Instance.InitiateConnection ( (string)decoded [ "loginToken" ] );
                    // "#0" is the starting single-player progress string for a new account; the
                    // same text is the default tutorial state in handleLoginResult.
                    GameManager.Instance.singlePlayerData = "#0";
                } else {
                    // Failure shows the server message when one is given.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    } else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در دریافت اطلاعات" , true );
                    }
                    // Registration stops here on failure; no retry starts.
                    Debug.Log ( "unhandled type or not registered ... " );
                }
            }
        }
    }


    /// <summary>
    /// The body must be a top-level JSON array: the direct cast throws InvalidCastException for an
    /// object.
    /// </summary>
    public static void handleShopItems ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                ArrayList decoded = (ArrayList)JSON.JsonDecode ( www.text );
                // Logs the raw shop list.
                Debug.Log ( www.text );
                // removeShopItems runs before the entries are read, so an empty array still clears
                // the shop.
                GameManager.Instance.removeShopItems ();
                // decoded.Count gives one pass per array entry; Count is 0 for "[]".
                for ( int i = 0 ; i < decoded.Count ; i++ ) {
                    // Each entry is read as a Hashtable; an entry that is not an object becomes
                    // null.
                    Hashtable innerDec = decoded [ i ] as Hashtable;
                     
                }
            }
        }
    }

    /// <summary>
    /// Records a newly built gold mine in the first free local slot, the first index whose level is
    /// 0 and whose instantiation flag is still false. It then spends a worker, stores the server
    /// id, adds the building at location, redraws, takes the server's gold and gem totals and
    /// starts the level-1 build timer.
    /// </summary>
    public static void handleMakeGoldMineResult ( WWW www , GameManager gameManager , int location ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the creation reply.
                Debug.Log ( "gold mine make result is " + www.text );
                // Mine creation answers "created", not "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "created" ) ) {

                    // Example: levels {2,0,0} with flags {true,true,false} skip slots 0 and 1 and
                    // claim slot 2. If every slot is taken, the loop finds nothing and no local
                    // state changes, although the server reported the mine as created.
                    for ( int i = 0 ; i < gameManager.GoldMineLevels.Length ; i++ ) {
                        // The flag stops a slot that is already building at level 0 from being
                        // claimed twice.
                        if ( gameManager.GoldMineLevels [ i ] == 0 && !gameManager.GoldMineInsiciation [ i ] ) {
                            // The flag is set first, so later creations pass this slot over.
                            gameManager.GoldMineInsiciation [ i ] = true;
                            // A worker is marked busy for the build.
                            WorkerManager.Instance.setWorkForWorker ();
                            // The server's building id is kept per slot for later requests about
                            // this mine.
                            gameManager.GoldMineId [ i ] = (int)decoded [ "id" ];
                            // Marks the slot as under construction.
                            gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.goldMine ][ i ] = true;
                            // A new BuildingData at level 1 holds the type, the map location, the
                            // slot index and the id, so makeBuildingsInPosition can place it.
                            gameManager.playerTowerObj.Buildings.Add ( new TowerDataObject.BuildingData ( BuildingHandler.BuildingTypes.goldMine , location , i , (int)decoded [ "id" ], 1  ) );
                            // Redraws the buildings after the new entry exists.
                            gameManager.makeBuildingsInPosition ( false);

                            // Gold and gems are overwritten with the server's absolute totals, not
                            // adjusted by a local cost, so the client cannot drift from the
                            // server.
                            gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                            // Gems used become the server's running total.
                            gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                            // Index 1 in goldMineSDs holds the level-1 build time, in seconds, for
                            // a brand-new mine.
                            gameManager.goldMineTimer [ i ]=PatchManager.Instance.goldMineSDs[1].buildTime;
                            // The tutorial moves from step 3 to 4 only when the first mine is
                            // placed during step 3; the step is saved at once.
                            if ( gameManager.toutorialMode && gameManager.toutorialState == 3 ) {
                                PlayerPrefs.SetInt ( "state" , 4 );
                                PlayerPrefs.Save ();
                            }
                            // Refreshes the HUD after gold and gems change.
                            gameManager.updateUiNumbers ( false );

                            // break ensures one reply claims exactly one slot.
                            break;
                        }
                    }



                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Same flow as handleMakeGoldMineResult for oil drills, with its own slot arrays, a 5-second
    /// pad on the timer, no tutorial step and no log of the body.
    /// </summary>
    public static void handleMakeOilDrillResult ( WWW www , GameManager gameManager , int location ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Drill creation also answers "created".
                if ( decoded != null && decoded [ "status" ].Equals ( "created" ) ) {

                    // Claims the first drill slot with level 0 that has not been instantiated;
                    // with no such slot nothing changes locally.
                    for ( int i = 0 ; i < gameManager.OilDrillLevels.Length ; i++ ) {
                        // The instantiation flag keeps a building slot from being claimed twice.
                        if ( gameManager.OilDrillLevels [ i ] == 0 && !gameManager.OilDrillInstanciation [ i ] ) {
                            // Set before anything else in the slot so it is marked taken.
                            gameManager.OilDrillInstanciation [ i ] = true;
                            // Takes a worker for the build.
                            WorkerManager.Instance.setWorkForWorker ();
                            // Stores the server id for this drill slot.
                            gameManager.OilDrillId [ i ] = (int)decoded [ "id" ];
                            // Marks the drill slot as under construction.
                            gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.oilDrill ][ i ] = true;
                            // Adds a level-1 drill at location, like the gold mine branch.
                            gameManager.playerTowerObj.Buildings.Add ( new TowerDataObject.BuildingData ( BuildingHandler.BuildingTypes.oilDrill , location , i , (int)decoded [ "id" ], 1) );
                            // Redraws buildings.
                            gameManager.makeBuildingsInPosition ( false);

                            // Gold, not oil, is replaced by the server total.
                            gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                            // Gems used become the server total.
                            gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                            // Build time is the level-1 time plus 5 seconds; a level-1 time of 60
                            // gives a 65-second timer.
                            gameManager.OilDrillTimer [ i ] =5+ GameManager.Instance.patchManager.OilDrillSDs[1].buildTime;
                            // Refreshes the HUD.
                            gameManager.updateUiNumbers ( false );

                            // One slot per reply.
                            break;
                        }
                    }



                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts an upgrade of the gold mine at index. The timer comes from the server's nextLevel,
    /// and any active mine boost at that index is switched off.
    /// </summary>
    public static void handleUpdateGoldMineResult ( WWW www , GameManager gameManager , int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the upgrade reply.
                Debug.Log ( "gold mine update result is " + www.text );
                // Upgrades answer "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker for the upgrade.
                    WorkerManager.Instance.setWorkForWorker ();
                    // The next level indexes goldMineSDs and 2 seconds are added: nextLevel 3 with
                    // a build time of 600 gives 602. A nextLevel beyond the table throws.
                    gameManager.goldMineTimer [ index ] =  PatchManager.Instance.goldMineSDs[(int)decoded [ "nextLevel" ]].buildTime+2;

                    // Gold becomes the server total after the upgrade cost.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Marks the mine as upgrading.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.goldMine ][ index ] = true;
                    // Boosting is cleared, so a mine loses an active boost when its upgrade
                    // starts.
                    gameManager.MineBoosting [ index ] = false;
                    // UpdateBuildingStates runs after the flags change so it sees the upgrading,
                    // unboosted mine.
                    gameManager.UpdateBuildingStates ();
                    // HUD refresh after the totals.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Finishes a barracks upgrade with gems. usedGem is a cost to add to gemsUsed, not a new
    /// total, and the timer at index drops to 0.
    /// </summary>
    public static void handleFinishUpdateBarracksResult ( WWW www , GameManager gameManager , int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the finish reply.
                Debug.Log ( "barracks update result is " + www.text );
                // Finishing answers "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                        // += because this reply gives the cost of this action alone: 40 used
                        // before and a cost of 15 gives 55.
                        gameManager.gemsUsed += (int)decoded [ "usedGem" ];
                        // A zero timer marks the upgrade as done.
                        gameManager.barracksTimer [ index ] = 0;
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );


                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Generic gem finish for any building type. It adds the usedGem cost like
    /// handleFinishUpdateBarracksResult, then zeroes the timer through
    /// SetBuildingTimerByTypeAndIndex. It uses GameManager.Instance throughout because no
    /// GameManager is passed in.
    /// </summary>
    public static void handleGemToFinishUpdateBuildingResult( WWW www , BuildingHandler.BuildingTypes type,int id, int index )
    {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 )
        {
            // Only HTTP 200 is processed.
            if ( parseResponseCode( www.responseHeaders[ "STATUS" ] ) == 200 )
            {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode( www.text ) as Hashtable;
                // The log text says lab whatever type is being finished.
                Debug.Log( "lab update result is " + www.text );
                // Finishing answers "okay".
                if ( decoded != null && decoded[ "status" ].Equals( "okay" ) )
                {
                    // usedGem is a cost and is added.
                    GameManager.Instance.gemsUsed += (int)decoded[ "usedGem" ];                
                    // The type picks which timer field is zeroed; single-building types ignore
                    // index.
                    SetBuildingTimerByTypeAndIndex( type, index , 0) ;
                    // Refreshes the HUD.
                    GameManager.Instance.updateUiNumbers( false );
                }
                else
                {
                    // Failure shows the server message if there is one.
                    if ( decoded[ "message" ] != null )
                    {
                        GameManager.Instance.showToast( (string)decoded[ "message" ], true );
                    }
                    else
                    {
                        // Fixed error toast when no message is given.
                        GameManager.Instance.showToast( "خطا در ارتباط با سرور", true );
                    }
                    // Logs the unhandled status.
                    Debug.Log( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Gem finish for the town hall: adds the usedGem cost and zeroes the single townHallTimer.
    /// </summary>
    public static void handleFinishUpdateTownHallResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "townhall gem to finish update result is " + www.text );
                // Finishing answers "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {

                        // Cost added to the running total.
                        gameManager.gemsUsed += (int)decoded [ "usedGem" ];
                        // Zero ends the town hall upgrade.
                        gameManager.townHallTimer = 0;
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );


                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Loads another player's base for viewing. The castle is built from the profile's castleData
    /// string before prepareVisit, then the opponent panel is filled with the profile's level,
    /// nickname, league and material levels.
    /// </summary>
    public static void handleVisitResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the visit reply.
                Debug.Log ( "visit result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {

                    // The visited player's data sits in a nested "profile" object; a missing
                    // profile makes innerDec null and the next line throws.
                    Hashtable innerDec = decoded [ "profile" ] as Hashtable;
                    // The tower must exist before prepareVisit runs, hence this order.
                    gameManager.makeTowerFromStringForVisit ( (string)innerDec [ "castleData" ] );
                    // Switches to visit mode after the tower is built.
                    gameManager.prepareVisit ();
                    // Only level, nickname, league and the five material levels come from the
                    // server; the middle arguments are fixed zeros and the last is 1.
                    gameManager.getAttackDataObj().updateOpNumbers(
                        (int)innerDec [ "level" ],
                        (string)innerDec [ "nickName" ], 
                        (int)innerDec [ "leagueLevel" ], 
                        0,
                        0,
                        0, 
                        0, 
                        0,
                        0,
              0, 0,
              (int)innerDec [ "woodLevel" ],
              (int)innerDec [ "stoneLevel" ], 
              (int)innerDec [ "steelLevel" ], 
              (int)innerDec [ "diamondLevel" ], 
              (int)innerDec [ "redDiamondLevel" ],1 );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }
            }
        }

    }

    /// <summary>
    /// Gem finish for the gold mine at index: adds the usedGem cost and zeroes that mine's timer.
    /// </summary>
    public static void handleFinishUpdateGoldMineResult ( WWW www , GameManager gameManager , int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the finish reply.
                Debug.Log ( "gold mine update result is " + www.text );
                // Logs the slot index as well.
                Debug.Log ( index );
                // Finishing answers "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {

                        // Cost added, not replaced.
                        gameManager.gemsUsed += (int)decoded [ "usedGem" ];
                        // Zero ends the mine upgrade.
                        gameManager.goldMineTimer [ index ] = 0;
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );


                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts a town hall upgrade. The timer is townHallSDs[nextLevel].buildTime with no padding,
    /// and slot 0 of the update table is flagged because there is only one town hall.
    /// </summary>
    public static void handleUpdateTownHallResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;

                // Logs the upgrade reply.
                Debug.Log ( "TH update result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // nextLevel 4 uses townHallSDs[4].buildTime unchanged, unlike the +2 padding
                    // used for mines and storages.
                    gameManager.townHallTimer =  PatchManager.Instance.townHallSDs[(int)decoded [ "nextLevel" ]].buildTime;

                    // Gold becomes the server total.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Index 0 is the only town hall slot.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.townHall ][ 0 ] = true;
                    // Refreshes building states after flagging.
                    gameManager.UpdateBuildingStates ();
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts a lab upgrade with the same shape as the town hall: timer from labSDs[nextLevel],
    /// totals from the server, slot 0 flagged.
    /// </summary>
    public static void handleUpdateLabResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;

                // Logs the upgrade reply.
                Debug.Log ( "Lab update result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // No padding is added to the lab build time.
                    gameManager.labTimer =  PatchManager.Instance.labSDs[(int)decoded [ "nextLevel" ]].buildTime;

                    // Gold becomes the server total.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // The single lab occupies slot 0.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.lab ][ 0 ] = true;
                    // Refreshes building states.
                    gameManager.UpdateBuildingStates ();
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts an inventory upgrade. Unlike the town hall and lab, the next level comes from the
    /// local inventoryLevel + 1, not from the server reply.
    /// </summary>
    public static void handleUpdateInventoryResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;

                // Logs the upgrade reply.
                Debug.Log ( "Lab update result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // inventoryLevel 2 reads inventorySDs[3].buildTime and adds 2 seconds;
                    // inventoryLevel must not yet have been raised when this runs.
                    gameManager.inventoryTimer =gameManager.patchManager.inventorySDs[ GameManager.Instance.inventoryLevel + 1].buildTime + 2;

                    // Gold becomes the server total.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // The single inventory is slot 0.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.inventory ][ 0 ] = true;
                    // Refreshes building states.
                    gameManager.UpdateBuildingStates ();
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts an upgrade of the oil storage at index, with the timer taken from its local level +
    /// 1.
    /// </summary>
    public static void handleUpdateOilStorageResult ( WWW www , GameManager gameManager , int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // Level 2 at index reads OilStorageSDs[3].buildTime + 2, so a build time of
                    // 300 gives 302.
                    gameManager.oilStorageTimer[index] = GameManager.Instance.patchManager.OilStorageSDs[GameManager.Instance.OilStorageLevels[index] + 1].buildTime + 2;

                    // Gold is the currency replaced here.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Marks that storage as upgrading.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.oilStorage ][ index ] = true;
                    // Refreshes building states.
                    gameManager.UpdateBuildingStates ();
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Gold storage version of handleUpdateOilStorageResult, driven by GoldStorageLevels and
    /// GoldStorageSDs.
    /// </summary>
    public static void handleUpdateGoldStorageResult ( WWW www , GameManager gameManager , int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // Next level's build time from the local level plus 2 seconds.
                    gameManager.goldStorageTimer[index] = GameManager.Instance.patchManager.GoldStorageSDs[GameManager.Instance.GoldStorageLevels[index] + 1].buildTime + 2;

                    // Gold becomes the server total.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Marks that storage as upgrading.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.goldStorage ][ index ] = true;
                    // Refreshes building states.
                    gameManager.UpdateBuildingStates ();
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts an oil drill upgrade at index using the local OilDrillLevels + 1 lookup, the same
    /// pattern as the storages.
    /// </summary>
    public static void handleUpdateOilDrillResult ( WWW www , GameManager gameManager , int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // Next level's build time plus 2 seconds.
                    gameManager.OilDrillTimer[index] = GameManager.Instance.patchManager.OilDrillSDs[GameManager.Instance.OilDrillLevels[index] + 1].buildTime + 2;

                    // Drill upgrades are paid in gold here.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Marks the drill as upgrading.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.oilDrill ][ index ] = true;
                    // Refreshes building states.
                    gameManager.UpdateBuildingStates ();
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts a barracks upgrade. The oil flag chooses between the oil barracks, paid in oil with a
    /// 10-second pad, and the ordinary barracks, paid in gold with a 2-second pad; both tables are
    /// indexed by the local level + 1.
    /// </summary>
    public static void handleUpdateBarracksResult ( WWW www , GameManager gameManager , int index , bool oil ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;

                // Logs the upgrade reply.
                Debug.Log ( "BARACKS update result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Takes a worker for either kind.
                    WorkerManager.Instance.setWorkForWorker ();
                    if ( oil ) {


                        // The oil kind reads playerNewOil, so its reply must carry that field.
                        gameManager.currentOil = (int)decoded [ "playerNewOil" ];
                        // oilBarracksLevel 1 reads oilbarracksSDs[2].buildTime + 10.
                        gameManager.oilbarracksTimer [ index ] = gameManager.patchManager.oilbarracksSDs[gameManager.oilBarracksLevel[index] + 1].buildTime + 10;
                    }
                    else {
                        // The gold kind reads playerNewMoney instead.
                        gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                        // BarracksLevel 1 reads barracksSDs[2].buildTime + 2.
                        gameManager.barracksTimer [ index ] =gameManager.patchManager.barracksSDs[ gameManager.BarracksLevel[ index ] + 1 ].buildTime + 2;
                    }

                    // Gems used are replaced for both kinds.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // The update flag goes into the table for the matching building type.
                    if ( oil ) {
                        gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.oilBarracks ][ index ] = true;
                    }
                    else {
                        gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.barracks ][ index ] = true;
                    }
                    // Refreshes building states after the flag.
                    gameManager.UpdateBuildingStates ();
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Records a new storage in the first free slot of the oil or gold table, chosen by the oil
    /// flag. Unlike the mines, it moves an existing BuildingData entry for that slot to location
    /// rather than adding a new one.
    /// </summary>
    public static void handleMakeOilStorageResult ( WWW www , GameManager gameManager , int location , bool oil ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the raw reply.
                Debug.Log ( www.text );
                // Creation answers "created".
                if ( decoded != null && decoded [ "status" ].Equals ( "created" ) ) {
                    if ( oil ) {

                        // Scans oil storage slots for the first with level 0 that is not yet
                        // instantiated.
                        for ( int i = 0 ; i < gameManager.OilStorageLevels.Length ; i++ ) {

                            // Same free-slot test as the mines.
                            if ( gameManager.OilStorageLevels [ i ] == 0 && !gameManager.oildStorageInsiciation [ i ] ) {
                                // Stores the server id for the slot.
                                gameManager.OilStorageId [ i ] = (int)decoded [ "id" ];
                                // Marks the slot as taken.
                                gameManager.oildStorageInsiciation [ i ] = true;
                                // findBuildingByType must return an entry for this type and slot;
                                // if it returns null, setting position throws.
                                gameManager.playerTowerObj.findBuildingByType ( BuildingHandler.BuildingTypes.oilStorage , i ).position = location;
                                // Takes a worker in the oil branch.
                                WorkerManager.Instance.setWorkForWorker ();
                                // Marks the slot as under construction.
                                gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.oilStorage ][ i ] = true;
                                // Redraws buildings at their new positions.
                                gameManager.makeBuildingsInPosition ( false);
                                // Both kinds of storage are paid in gold.
                                gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                                // Gems used become the server total.
                                gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                                // Level-1 build time plus 2 seconds.
                                gameManager.oilStorageTimer [ i ] = 2+GameManager.Instance.patchManager.OilStorageSDs[1].buildTime;
                                // Refreshes the HUD.
                                gameManager.updateUiNumbers ( false );
                                // One slot per reply.
                                break;

                            }
                        }
                    }
                    else {
                        // Same scan over the gold storage tables.
                        for ( int i = 0 ; i < gameManager.GoldStorageLevels.Length ; i++ ) {

                            // First gold storage slot with level 0 and no instantiation flag.
                            if ( gameManager.GoldStorageLevels [ i ] == 0 && !gameManager.GoldStorageInsiciation [ i ] ) {
                                // Stores the server id.
                                gameManager.GoldStorageId [ i ] = (int)decoded [ "id" ];
                                // Marks the slot as taken.
                                gameManager.GoldStorageInsiciation [ i ] = true;
                                // Moves the existing entry for this slot to location.
                                gameManager.playerTowerObj.findBuildingByType ( BuildingHandler.BuildingTypes.goldStorage , i ).position = location;
                                // Marks it as under construction.
                                gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.goldStorage ][ i ] = true;
                                // Redraws buildings.
                                gameManager.makeBuildingsInPosition ( false);
                                // Gold becomes the server total.
                                gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                                // Gems used become the server total.
                                gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                                // Level-1 build time plus 2 seconds.
                                gameManager.goldStorageTimer [ i ] =2+GameManager.Instance.patchManager.GoldStorageSDs[1].buildTime;
                                // Refreshes the HUD.
                                gameManager.updateUiNumbers ( false );
                                // One slot per reply.
                                break;

                            }
                        }
                    }

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }


    /// <summary>
    /// Records a new barracks. The slot is 0 while the first barracks is still level 0 and 1 once
    /// it has a level, so only two slots can be filled. The entry is moved to location, the level-1
    /// timer starts and the slot count is set to 3.
    /// </summary>
    public static void handleMakeBarracksResult ( WWW www , GameManager gameManager , int location ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the creation reply.
                Debug.Log ( "barracke make result is " + www.text );
                // Creation answers "created".
                if ( decoded != null && decoded [ "status" ].Equals ( "created" ) ) {
                    // Slot index, worked out from the first barracks' level.
                    int woodRes = 0;

                    // BarracksLevel[0] of 0 leaves slot 0; any level above 0 picks slot 1.
                    if ( gameManager.BarracksLevel[0]>0 ) {
                        woodRes = 1;
                    }

                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // Stores the server id for the chosen slot.
                    gameManager.barracksId [woodRes ] = (int)decoded [ "id" ];
                    // Marks the slot as under construction.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.barracks ][ woodRes ] = true;
                    // The entry for that slot must already exist in the tower data.
                    gameManager.playerTowerObj.findBuildingByType ( BuildingHandler.BuildingTypes.barracks , woodRes ).position = location;
                    // Redraws buildings.
                    gameManager.makeBuildingsInPosition ( false);
                    // Gold becomes the server total.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Level-1 build time plus 2 seconds.
                    gameManager.barracksTimer [ woodRes ] = 2+GameManager.Instance.patchManager.barracksSDs[1].buildTime;
                    // A new barracks starts with 3 slots; handleBuySlot later replaces this with
                    // the server's count.
                    gameManager.slotCount [ woodRes ] = 3;
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Oil barracks version of handleMakeBarracksResult: paid in oil, no timer padding, and
    /// slotCount left unchanged.
    /// </summary>
    public static void handleMakeOilBarracksResult ( WWW www , GameManager gameManager , int location ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the creation reply.
                Debug.Log ( "barracke make result is " + www.text );
                // Creation answers "created".
                if ( decoded != null && decoded [ "status" ].Equals ( "created" ) ) {
                    // Slot choice for the new building.
                    int woodRes = 0;
                    // Slot 1 once the first oil barracks has a level, otherwise slot 0.
                    if ( gameManager.oilBarracksLevel[ 0 ]>0 ) {
                        woodRes = 1;
                    }

                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // Stores the server id.
                    gameManager.oilBarracksId [woodRes ] = (int)decoded [ "id" ];
                    // Marks the slot as under construction.
                    gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.oilBarracks ][ woodRes ] = true;
                    // Moves the existing entry for the slot to location.
                    gameManager.playerTowerObj.findBuildingByType ( BuildingHandler.BuildingTypes.oilBarracks , woodRes ).position = location;
                    // Redraws buildings.
                    gameManager.makeBuildingsInPosition ( false);
                    // Oil becomes the server total.
                    gameManager.currentOil = (int)decoded [ "playerNewOil" ];
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // The level-1 time is used unpadded.
                    gameManager.oilbarracksTimer [ woodRes ] =  GameManager.Instance.patchManager.oilbarracksSDs[1].buildTime;
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Collects production from the mine or drill at index. The oil flag picks which total is
    /// replaced and which produced amount is animated by showGoldEffect.
    /// </summary>
    public static void handleCollectResult ( WWW www , GameManager gameManager , int index , bool oil ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the collect reply.
                Debug.Log ( "collect result is " + www.text );
                // Success here is "collected".
                if ( decoded != null && decoded [ "status" ].Equals ( "collected" ) ) {

                    if ( oil ) {
                        // producedOil is only the amount for the animation; currentOil is replaced
                        // by the absolute total on the next line.
                        int oilGive= (int)decoded["producedOil"];
                        gameManager.currentOil = (int)decoded [ "playerCurrentOil" ];
                        // The effect receives the amount, the slot and the oil flag.
                        gameManager.showGoldEffect ( oilGive, index,oil );
                    }
                    else {
                        // The gold branch reads playerCurrentMoney, a field name different from
                        // playerNewMoney used elsewhere.
                        gameManager.currentGold = (int)decoded [ "playerCurrentMoney" ];
                        // Produced gold for the animation.
                        int moneyGive= (int)decoded["producedMoney"];
                        // false marks the effect as gold.
                        gameManager.showGoldEffect ( moneyGive, index,false );
                    }
                   


                    // Refreshes the HUD once for either branch.
                    gameManager.updateUiNumbers ( false);


                }
                else {
                    // Unlike most handlers, a failure without a message shows no toast at all.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Records the single lab: stores its location and id on GameManager, moves its tower entry,
    /// takes the server totals and starts the level-1 timer plus 2 seconds.
    /// </summary>
    public static void handleMakeLabResult ( WWW www , GameManager gameManager , int location ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the creation reply.
                Debug.Log ( "lab make result is " + www.text );
                // Creation answers "created".
                if ( decoded != null && decoded [ "status" ].Equals ( "created" ) ) {

                    // Takes a worker.
                    WorkerManager.Instance.setWorkForWorker ();

                    // The lab's location is kept directly on GameManager as well as in the tower
                    // data.
                    gameManager.labLocation = location;
                    // Server id for later lab requests.
                    gameManager.labId = (int)decoded [ "id" ];
            
                        // Slot 0 is the only lab slot.
                        gameManager.BuildingUpdate [ BuildingHandler.BuildingTypes.lab ][ 0 ] = true;
                        // The lab entry must already exist in the tower data.
                        gameManager.playerTowerObj.findBuildingByType( BuildingHandler.BuildingTypes.lab , 0).position = location;
                        // Redraws buildings.
                        gameManager.makeBuildingsInPosition ( false );
                        // Gold becomes the server total.
                        gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                        // Gems used become the server total.
                        gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                        // Level-1 build time plus 2 seconds.
                        gameManager.labTimer = 2+ GameManager.Instance.patchManager.labSDs[1].buildTime;
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );
   
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Confirms that the castle layout was saved. On "okay" a fixed toast is shown, the tutorial
    /// moves to step 6 and returns to city mode, and unsavedCastle is cleared; on failure the flag
    /// stays set.
    /// </summary>
    public static void handleSaveCastleResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the save reply.
                Debug.Log ( "save castle result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Fixed success toast; false is the other toast style, the one used for
                    // successes here.
                    gameManager.showToast ( "قلعه شما ذخیره شد" , false );
                    // Only in tutorial mode does a save advance the tutorial.
                    if ( gameManager.toutorialMode )
                    {
                      // The state is set before goToCityMode so the mode change sees step 6.
                      gameManager.toutorialState=6;
                        // Leaves the castle editor for the city.
                        gameManager.goToCityMode(false);
                    }
                    // Cleared only after a confirmed save, so a failed save keeps the castle
                    // marked as unsaved.
                    gameManager.unsavedCastle = false;
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارسال به سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

   

    /// <summary>
    /// Starts an attack: stores the server's battleToken, prepares the battle and drops the
    /// player's own shield to 0.
    /// </summary>
    public static void handleAttackResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the attack-start reply.
                Debug.Log ( "attack start result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // The token is stored before prepareBattle so it is already set when the
                    // battle is prepared.
                    gameManager.battleToken=(string)decoded["battleToken"];
                    // Sets up the battle scene.
                    gameManager.prepareBattle();
                    // Attacking removes the attacker's shield locally.
                    gameManager.shieldTimer=0;

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }


    /// <summary>
    /// Returns whole seconds between the Unix epoch and now in UTC. Callers subtract it from server
    /// end times that were divided by 1000 to get the seconds left.
    /// </summary>
    public static long GetTimeStamp () {
        // DateTime.Parse reads the epoch string with the current culture's date format; in a
        // culture that expects month first or day first the string still means the first of
        // January.
        TimeSpan t = DateTime.UtcNow - DateTime.Parse ( "01/01/1970 00:00:00" );
        // Ticks are 100-nanosecond units, so the variable holds ticks until the division below.
        long secondsSinceEpoch = (long)t.Ticks;
        // 10,000,000 ticks make one second: a span of 900,000,000 ticks becomes 90. Integer
        // division drops any fraction of a second.
        secondsSinceEpoch /= 10000000;

        // The result is a count of seconds, not milliseconds.
        return secondsSinceEpoch;
    }

    /// <summary>
    /// Takes the HTTP code from a status line such as "HTTP/1.1 503 Service Unavailable", which
    /// gives 503. Any malformed input gives 0, which no handler treats as success; a null line
    /// throws NullReferenceException at Split.
    /// </summary>
    public static int parseResponseCode ( string statusLine ) {
        // 0 is the result for every failure path.
        int code = 0;
        // Splits on single spaces; the code is expected in the second field.
        string[] components = statusLine.Split ( ' ' );
        // A line with no space, such as "garbage", has one field and returns 0 after a log.
        if ( components.Length < 2 ) {
            Debug.Log ( "invalid response status: " + statusLine );
        } else if ( !int.TryParse ( components [ 1 ] , out code ) ) {
            // TryParse sets code to 0 on failure, so "HTTP/1.1 abc" also returns 0.
            Debug.Log ( "invalid response code: " + components [ 1 ] );
        }
        // The parsed code, or 0.
        return code;
    }



    /// <summary>
    /// Finishes a weapon build. With tapsell false it charges gems, stops the timer at index, moves
    /// every queued weapon into the inventory, clears the queue, rebuilds the lists and asks for
    /// daily missions. With tapsell true it only computes the seconds left from the upgrade end
    /// time and refreshes the HUD.
    /// </summary>
    public static void handleFinishWeapons ( WWW www , GameManager gameManager , bool tapsell,int index ) {
        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the finish reply.
                Debug.Log ( "finish weapons result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    if ( tapsell ) {
                      // The upgrade object is cast directly, so a missing "upgrade" makes upgObj
                      // null and the next line throws.
                      Hashtable upgObj=  (Hashtable)decoded["upgrade"];
                           // endTime is in milliseconds and is divided by 1000 before subtracting
                           // GetTimeStamp: 5,000,000 ms gives 5000, minus a timestamp of 4940
                           // leaves 60 seconds.
                           int x=  (int)((((long)upgObj["endTime"])/1000)-ResultHandler.GetTimeStamp());
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );
                    } else {

                        // Gems used become the server total.
                        gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                        // -1 sets the build timer at index to its no-build state.
                        WeaponManager.Instance.buildTimers [index] = -1;
                        // Each queue entry is a pair whose Item1 and Item2 are passed together to
                        // addWeaponToInventory.
                        for ( int i = 0 ; i < WeaponManager.Instance.buildQueue[index].Count ; i++ ) {
                            
                            // Weapons enter the inventory before the queue is cleared, so no
                            // queued item is lost.
                            WeaponManager.Instance.addWeaponToInventory ( WeaponManager.Instance.buildQueue[index] [ i ].Item1,WeaponManager.Instance.buildQueue[index] [ i ].Item2  );
                        }
                       
                          // Clear runs after the loop; clearing inside it would end the iteration
                          // early.
                          WeaponManager.Instance.buildQueue[index].Clear ();
                        // The build list is rebuilt from the now empty queue.
                        WeaponManager.Instance.makeWeaponListForBuild ( index );
                        // Queue UI refreshed for the same index.
                        WeaponManager.Instance.makeWeaponQueueUi(index);
                        
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );

                        // Asks the server for daily missions again after the build is finished.
                        gameManager.sendGetDailyMissionsRequest();
                    }

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط، دوباره تلاش کنید" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Confirms a stored purchase sent by checkPurchases. On "okay" it takes the server's gem
    /// totals, shows the gain, removes the "token sku" row from the "purchase" preference and
    /// closes the shop. On "already_consumed" it only removes the row, so the purchase is not
    /// resent.
    /// </summary>
    public static void handleCafeResult ( WWW www , GameManager gameManager ,string sku,string token ) {
        // The loading toast is hidden first, so it closes even when the request gives no headers
        // or a non-200 code.
        gameManager.hideToastLoading ();
        // No headers means nothing else happens.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the purchase reply.
                Debug.Log ( "cafe result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // The old purchased count is kept before it is overwritten so the gain can be
                    // worked out.
                    int purochased = gameManager.gemsPurchased;
                    // gemsPurchased becomes the server total.
                    gameManager.gemsPurchased = (int)decoded [ "gemsPurchased" ];
                    // This reply names the field gemsUsed, not playerUsedGem.
                    gameManager.gemsUsed = (int)decoded [ "gemsUsed" ];

                    // old minus new, then Abs: 100 before and 150 after gives 50 to show.
                    purochased -= gameManager.gemsPurchased;
                    purochased = Mathf.Abs ( purochased );
                    // The same key, default and size as checkPurchases.
                    string [] purchases = PlayerPrefsX.GetStringArray("purchase","-1",1);
                    List<string> ListPurchases = purchases.ToList<string>();

                    // List.Remove drops only the first matching "token sku" row; the string must
                    // match the row format exactly or nothing is removed.
                    ListPurchases.Remove ( token+" "+sku );
                    // Writes the shortened array back so this purchase is not sent again.
                    PlayerPrefsX.SetStringArray ( "purchase" , ListPurchases.ToArray () );

                    // Refreshes the HUD before closing the shop.
                    gameManager.updateUiNumbers ( false );
                    // Closes the shop menu.
                    gameManager.hideShopMenu ();
                    // Shows the gem gain worked out above.
                    gameManager.showToastGem ( purochased + string.Empty );
                    // Buying this one sku turns the offer off.
                    if ( sku.Equals ( "Diamond_vizhe_v1" ) ) {
                        gameManager.offerAvailable = false;
                    }

                } else if ( decoded != null && decoded [ "status" ].Equals ( "already_consumed" ) ) {

                    // already_consumed: no gems are added locally, but the row is still removed.
                    string [] purchases = PlayerPrefsX.GetStringArray ( "purchase" , "-1" , 1 );
                    List<string> ListPurchases = purchases.ToList<string> ();

                    // Same exact-string removal as the success branch.
                    ListPurchases.Remove ( token + " " + sku );
                    // Saves the array without that row.
                    PlayerPrefsX.SetStringArray ( "purchase" , ListPurchases.ToArray () );
                }else {
                    // Failure shows the server message if there is one; the row stays for a later
                    // retry.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Handles the reply to a profile field update. type "name" ends that tutorial step and counts
    /// name changes, "adv" credits gems when adviserCode is set, and "email" shows a fixed toast.
    /// Failures are only logged.
    /// </summary>
    public static void handleNickName ( WWW www , GameManager gameManager,string type ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "nick result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // type must be exactly "name"; other values fall to the next tests.
                    if ( type.Equals ( "name" ) ) {
                        // Panning is re-enabled and the dark overlay removed once the name is
                        // accepted.
                        gameManager.enablePan = true;
                        // Turns off the dark overlay.
                        gameManager.dark = false;

                        // Saves tutorial state 15.
                        PlayerPrefs.SetInt ( "state" , 15 );
                        // Writes the state to disk.
                        PlayerPrefs.Save ();

                        // Adds 1 to a counter of names set, starting from 0.
                        PlayerPrefs.SetInt ( "nameSet" , PlayerPrefs.GetInt ( "nameSet" , 0 ) + 1 );

                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );
                    } else if ( type.Equals ( "adv" ) ) {
                        // Gems are credited only when an adviser code is set; otherwise nothing
                        // happens for this type.
                        if ( ! String.IsNullOrEmpty ( gameManager.adviserCode ) ) {
                            // gemsPurchased becomes the server total.
                            gameManager.gemsPurchased = (int)decoded [ "gemsPurchased" ];
                            // The toast always shows 200 whatever the server added.
                            gameManager.showToastGem ( 200 + string.Empty );
                            // Refreshes the HUD.
                            gameManager.updateUiNumbers ( false );
                        }

                       
                    }
                    else if ( type.Equals ( "email" ) ) {
                        // Fixed success toast for the email type.
                        gameManager.showToast("با موفقیت ثبت شد",false);
                    }

                }
                else {

                    // Failure shows no toast, only a log.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Credits gems from the server total and shows a fixed success toast.
    /// </summary>
    public static void handleTapsellResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "tapsell result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Gems purchased become the server total.
                    gameManager.gemsPurchased = (int)decoded [ "gemsPurchased" ];
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );
                    // Fixed success toast.
                    gameManager.showToast ( "خرید انجام شد!" , false );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Builds one LeaderBoardPlayer per entry in "players", in server order, and hands the array to
    /// showLeaderBoard. A rank of -1 becomes a placeholder row of dashes.
    /// </summary>
    public static void handleGetLeaderResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the leaderboard reply.
                Debug.Log ( "nickname result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // A missing "players" key gives null and throws at Count.
                    ArrayList players = (ArrayList) decoded["players"];

                    // The array length matches the server list, and every index is filled below.
                    LeaderBoardPlayer[] teams = new LeaderBoardPlayer[players.Count];
                    for ( int i = 0 ; i < players.Count ; i++ ) {
                        Hashtable innerDec = players [ i ] as Hashtable;
                        LeaderBoardPlayer lbp = new LeaderBoardPlayer();
                        // rank -1 is a placeholder entry: no other field of it is read, and id -1
                        // marks it.
                        if ( ((int)innerDec [ "rank" ]) == -1 ) {
                            // Dashes for the name.
                            lbp.name = "------------";
                            // Level "-1" for the placeholder row.
                            lbp.level = "-1";
                            // id -1 marks the placeholder.
                            lbp.id = -1;
                            // Empty position for the placeholder row.
                            lbp.pos = string.Empty;
                            // Dashes for the rating.
                            lbp.rating = "------------";

                        }
                        else {
                            // Casting a missing or null value to string gives null, which becomes
                            // "-".
                            if ( ((string)innerDec [ "nickName" ]) == null ) {
                                // A dash stands in for a missing nickname.
                                lbp.name = "-";
                            }
                            else {
                                // The nickname as sent.
                                lbp.name = (string)innerDec [ "nickName" ];
                            }

                            // Numbers become strings by concatenation with string.Empty; level 12
                            // becomes "12".
                            lbp.level = (int)innerDec [ "level" ] + string.Empty;
                            // Rating as text.
                            lbp.rating = (int)innerDec [ "rating" ] + string.Empty;
                            // Rank as text.
                            lbp.pos = (int)innerDec [ "rank" ] + string.Empty;
                            // id stays numeric.
                            lbp.id = (int)innerDec [ "id" ];
                        }

                        // Each row keeps its server position.
                        teams [ i ] = lbp;
                    }

                    // Hands the finished array to the UI.
                    gameManager.showLeaderBoard ( teams );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در دریافت اطلاعات  از سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Reads the inbox. For "messages", type 1 (personal) and 2 (battle) items go to the message
    /// board, and types 3 to 7 feed achievements, the daily login reward, daily missions, the
    /// starter reward and league rewards. For "defence" or "attack" the battle log is built. Any
    /// other messageType is ignored.
    /// </summary>
    public static void handleGetMessagesResult ( WWW www , GameManager gameManager ,string messageType ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the inbox reply.
                Debug.Log ( "messages result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // A messageType other than "messages", "defence" or "attack" passes both tests
                    // and nothing is updated.
                    if ( messageType.Equals ( "messages" ) ) {

                        // The messages array; a missing key throws at Count.
                        ArrayList messages = (ArrayList)decoded [ "messages" ];
                        // Only types 1 and 2 are added to this list for the board.
                        ArrayList clearMessage = new ArrayList ();
                        // Both flags and the league reward list are reset before the loop, so they
                        // reflect only this reply.
                        gameManager.hasAchivment=false;
                        // Cleared before the loop.
                        gameManager.hasMessages = false;
                        // Old league rewards are dropped; type 7 entries refill the list.
                        RewardManager.Instance.claimableLeagueRewards.Clear();
                        for ( int i = 0 ; i < messages.Count ; i++ ) {
                            Hashtable innerDec = messages [ i ] as Hashtable;
                            // A fresh message object per entry; types 3 to 7 may not use it.
                            message tm = new message();

                            // type is read as a boxed int for each comparison.
                            if ( (int)innerDec [ "type" ] == 1 ) {

                                //message type is personal
                                tm.type = (int)innerDec [ "type" ];
                                // All personal fields are copied; a missing reward field throws at
                                // the int cast.
                                tm.body = (string)innerDec [ "body" ];
                                // Title copied.
                                tm.title = (string)innerDec [ "title" ];
                                // The message id later identifies the message when it is claimed.
                                tm.messageId = (int)innerDec [ "id" ];
                                // Gem reward copied.
                                tm.gemReward = (int)innerDec ["gemReward"];
                                // XP reward copied.
                                tm.xpReward = (int)innerDec [ "xpReward" ];
                                // Url copied.
                                tm.url = (string)innerDec [ "url" ];
                                // data holds the reward list that handleClaimMessage decodes when
                                // claiming.
                                tm.data = (string)innerDec ["data"];
                                //set boolean!
                                gameManager.hasMessages = true;

                                // Personal messages go on the board.
                                clearMessage.Add(tm);

                            }
                            else if ( (int)innerDec [ "type" ] == 2 ) {
                                //message type is attack
                                tm.type = (int)innerDec [ "type" ];
                                // Battle messages keep their JSON in the body.
                                tm.body = (string)innerDec [ "body" ];
                                // Title copied.
                                tm.title = (string)innerDec [ "title" ];
                                // The same body is parsed again as battle data.
                                string data=(string)innerDec [ "body" ];
                                // A null body is replaced with an empty object.
                                if (data==null)
                                {
                                    // "{}" decodes to an empty table rather than failing.
                                    data="{}";
                                }

                               // Battle messages also raise the messages flag.
                               gameManager.hasMessages = true;
                                // Every "/" is removed before decoding, so a value containing
                                // slashes loses them.
                                data=data.Replace("/",string.Empty);
                                
                               
                                // The as-cast leaves battleData null when the text is not a JSON
                                // object.
                                tm.battleData = JSON.JsonDecode ( data) as Hashtable;
                              
                                // Battle messages go on the board.
                                clearMessage.Add(tm);

                            }else if ( (int)innerDec [ "type" ] == 3 ) {

                                // Only the title "achievement" is handled for type 3; other titles
                                // are skipped.
                                if ((((string)innerDec[ "title" ]).Equals ("achievement")))
                                {
                                    // The body is "level_name", for example "3_collect_gold".
                                    string tmpbody=(string)innerDec[ "body" ];
                                    // The message id is passed along with the achievement.
                                    int bodyo=(int)innerDec [ "id" ];
                                    // The text before the first underscore is the level, so
                                    // "3_collect_gold" gives 3; a non-numeric prefix throws
                                    // FormatException.
                                    int level =  Convert.ToInt32(tmpbody.Split('_')[0]);
                                    // Replace removes every copy of the prefix, not just the
                                    // first: "3_collect_gold" becomes "collect_gold", and
                                    // "3_win_3_times" becomes "win_times".
                                    tmpbody = tmpbody.Replace(tmpbody.Split('_')[ 0 ] + "_",string.Empty);
                                    // Type copied.
                                    tm.type = (int)innerDec [ "type" ];
                                    // Full body copied unchanged.
                                    tm.body = (string)innerDec [ "body" ];
                                    // Title copied.
                                    tm.title = (string)innerDec [ "title" ];
                                    // Message id copied.
                                    tm.messageId = (int)innerDec [ "id" ];
                                    // Gem reward copied.
                                    tm.gemReward = (int)innerDec [ "gemReward" ];
                                    // XP reward copied.
                                    tm.xpReward = (int)innerDec [ "xpReward" ];
                                    // Url copied.
                                    tm.url = (string)innerDec [ "url" ];
                                    // Reward data copied for the claim.
                                    tm.data = (string)innerDec [ "data" ];
                                  
                                    // Achievements go to the achievement handler, not to the
                                    // board.
                                    gameManager.getAchievmentHandler().addUnClaimedAchievment(tmpbody,level,bodyo,tm);
                                    //set boolean!
                                    gameManager.hasAchivment = true;
                                }

                            }else if ( (int)innerDec [ "type" ] == 4 ) {

                                // Only "daily_login_reward" is handled for type 4.
                                if ((((string)innerDec[ "title" ]).Equals ("daily_login_reward")))
                                {

                                    // Read from the body; the reward itself is found later through
                                    // the message id.
                                    string tmpbody=(string)innerDec[ "body" ];
                                    // The message id is what the reward manager keeps.
                                    int messageId = (int)innerDec["id"];
                                   

                                  // Records which message the daily login reward claim refers to.
                                  RewardManager.Instance.SetAvailableRewardMessageId(messageId);
                                }

                            }else if ( (int)innerDec [ "type" ] == 5 ) {

                                // Only "daily_mission" is handled for type 5.
                                if ((((string)innerDec[ "title" ]).Equals ("daily_mission")))
                                {
                                    // Finds mission UI items by tag; missions not currently in the
                                    // scene are not matched.
                                    GameObject[] listOfMissionInUi = GameObject.FindGameObjectsWithTag("missionItem");
                                    // Checks each mission item in the UI.
                                    for ( int i2 = 0 ; i2 < listOfMissionInUi.Length ; i2++ )
                                    {
                                        // The body holds the mission id as text, "7" for mission
                                        // 7; every item with that id is updated.
                                        if (listOfMissionInUi[i2].GetComponent<missionItemHandler>().missionId==Convert.ToInt32((string)innerDec[ "body" ] ) )
                                        {
                                         // Type copied.
                                         tm.type = (int)innerDec [ "type" ];
                                    // Body copied.
                                    tm.body = (string)innerDec [ "body" ];
                                    // Title copied.
                                    tm.title = (string)innerDec [ "title" ];
                                    // Message id copied.
                                    tm.messageId = (int)innerDec [ "id" ];
                                    // Gem reward copied.
                                    tm.gemReward = (int)innerDec [ "gemReward" ];
                                    // XP reward copied.
                                    tm.xpReward = (int)innerDec [ "xpReward" ];
                                    // Url copied.
                                    tm.url = (string)innerDec [ "url" ];
                                    // Reward data copied for the claim.
                                    tm.data = (string)innerDec [ "data" ];

                                            // The item keeps the message id used when it is
                                            // claimed.
                                            listOfMissionInUi[i2].GetComponent<missionItemHandler>().messageId=(int)innerDec [ "id" ];
                                            // And the full message object for the claim.
                                            listOfMissionInUi[i2].GetComponent<missionItemHandler>().msgObj=tm;
                                            // Progress is set to max so the mission shows as
                                            // complete.
                                            listOfMissionInUi[i2].GetComponent<missionItemHandler>().now=listOfMissionInUi[i2].GetComponent<missionItemHandler>().max;
                                            // Redraws the item with its new values.
                                            listOfMissionInUi[i2].GetComponent<missionItemHandler>().updateMissionUi();
                                            // Marks that a mission reward can be claimed.
                                            gameManager.missionAvailable=true;

                                        }
                                    }
                                }

                            }else if ( (int)innerDec [ "type" ] == 6 ) {

                                // Only "starter_daily_login_reward" is handled for type 6.
                                if ((((string)innerDec[ "title" ]).Equals ("starter_daily_login_reward")))
                                {

                                    // A separate small message with just the id and body.
                                    message tm2 = new message();
                                    // Id for the claim.
                                    tm2.messageId = (int)innerDec["id"];
                                    // The body holds the reward list decoded in
                                    // handleClaimMessage.
                                    tm2.body=(string)innerDec[ "body" ];
                                    // Replaces the reward manager's current starter reward.
                                    RewardManager.Instance.todayId=tm2;
                                }

                            } else if ( ( int )innerDec [ "type" ] == 7 ) {

                                // Only "week_league_reward" is handled for type 7.
                                if ( ((string)innerDec [ "title" ]).Equals ( "week_league_reward" ) ) {
                                   
                                    // The body is a JSON array of reward keys, parsed with
                                    // LitJson.
                                    JsonData listOfReward = LitJson.JsonMapper.ToObject((string)innerDec[ "body" ]);
                                    // One league reward per message.
                                    RewardManager.LeagueReward newLeagueRewardMessage = new RewardManager.LeagueReward();
                                    // Message id for the claim.
                                    newLeagueRewardMessage.id=(int)innerDec["id"];
                                    // Looks up each key in turn.
                                    for (int ii=0;ii<listOfReward.Count;ii++) {
                                     // Each entry is cast to string and looked up in RewardSDs; an
                                     // unknown key throws.
                                     RewardSD rewardSd=  PatchManager.Instance.RewardSDs[(string)listOfReward[ii]];
                                        // Converted to the client reward form.
                                        RewardManager.Reward rewa=PatchManager.convertRewardFromServerTypeToClient(rewardSd);
                                        // The type is copied across separately by casting the
                                        // server type number.
                                        rewa.tType=(RewardManager.Type)rewardSd.type;
                                        // Added to this league reward's list.
                                        newLeagueRewardMessage.ListOfRewards.Add(rewa);

                                    }
                                    // Queued; handleClaimMessage removes from the front of this
                                    // list.
                                    RewardManager.Instance.claimableLeagueRewards.Add(newLeagueRewardMessage);
                                }

                            }

                        }

                        // The board receives only the type 1 and 2 messages.
                        gameManager.initiateMessageBoard ( clearMessage );
                        // The achievement UI is refreshed after every type 3 entry has been added.
                        gameManager.getAchievmentHandler().updateAchievmentUi();
                    }

                    else if ( messageType.Equals ( "defence" ) || messageType.Equals ( "attack" ) ) {

                        // The battle list; a missing key throws at Count.
                        ArrayList messages = (ArrayList)decoded [ "battles" ];
                        // One battleMessage per entry, in server order.
                        battleMessage [] teams = new battleMessage[messages.Count];
                        for ( int i = 0 ; i < messages.Count ; i++ ) {
                            Hashtable innerDec = messages [ i ] as Hashtable;
                            battleMessage tm = new battleMessage();

                            // The server's type value goes into revangeType.
                            tm.revangeType = (int)innerDec [ "type" ];

                            // goldLoot is the stored loot.
                            tm.loot = (int)innerDec [ "goldLoot" ];

                            // Message id copied.
                            tm.messageId = (int)innerDec [ "id" ];
                            // Destruction percent copied.
                            tm.percent = (int)innerDec [ "destructionPercent" ];
                            // Attacker id copied.
                            tm.attackerId = (int)innerDec [ "attackerId" ];
                            // Star count copied.
                            tm.destructionStar = (int)innerDec [ "destructionStar" ];
                            // winRating becomes the rating.
                            tm.rating = (int)innerDec [ "winRating" ];
                            // endTime is unboxed as long; a value boxed as another type throws
                            // here.
                            tm.time = (long)innerDec [ "endTime" ];
                            if ( messageType.Equals ( "defence" ) ) {
                                // In defence logs the other side is the attacker; a null name
                                // leaves the field unset.
                                if ( (string)innerDec [ "attackerNickName" ] != null ) {
                                    // The attacker's nickname.
                                    tm.attackerNickName = (string)innerDec [ "attackerNickName" ];
                                }
                            } else {
                                // In attack logs the other side is the defender, kept in the same
                                // field.
                                if ( ( string )innerDec [ "defenderNickName" ] != null ) {
                                    // The defender's nickname, stored as attackerNickName.
                                    tm.attackerNickName = (string)innerDec [ "defenderNickName" ];
                                }
                            }


                            // Battle replay data as a JSON string.
                            string data = (string)innerDec["battleData"];
                            // A null battleData becomes an empty array.
                            if (data == null )
                            {
                                // Logs the missing replay data.
                                Debug.Log("nuller");
                                // "[]" decodes to an empty list.
                                data="[]";
                            }
                            // Slashes are removed as for inbox battle messages.
                            data=data.Replace("/",string.Empty);

                            // The as-cast leaves battleData null when the text is not an array.
                            tm.battleData = JSON.JsonDecode ( data) as ArrayList;
                            // Each row keeps its server position.
                            teams [ i ] = tm;
                        }
                        // messageType tells the board which log it is showing.
                        gameManager.initiateDefenceMessageBoard ( teams, messageType );
                    }
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Copies each "news" entry's body, title, id and url into a message marked active and passes
    /// the list to initiateNewsBoard.
    /// </summary>
    public static void handleGetNewsResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the news reply.
                Debug.Log ( "messages result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    

                        // A missing "news" key throws at Count.
                        ArrayList messages = (ArrayList)decoded [ "news" ];
                        // List handed to the news board.
                        ArrayList clearMessage = new ArrayList ();

                        // One message per news item, in server order.
                        for ( int i = 0 ; i < messages.Count ; i++ ) {
                            Hashtable innerDec = messages [ i ] as Hashtable;
                            message tm = new message();

                                // Body copied.
                                tm.body = (string)innerDec [ "body" ];
                                // Title copied.
                                tm.title = (string)innerDec [ "title" ];
                                // News id copied.
                                tm.messageId = (int)innerDec [ "id" ];
                                // Url copied.
                                tm.url = (string)innerDec [ "url" ];
                                    // Every news item starts active.
                                    tm.active = true;
                                

                                // Added to the list for the board.
                                clearMessage.Add(tm);

                            }
                            

                        

                        // Hands the list to the news board.
                        gameManager.initiateNewsBoard ( clearMessage );
                    }
                    

                
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Starts a lab research upgrade. The lab is marked busy, the duration and countdown both start
    /// at the server's upgradeTime, and gems, gold and oil become server totals. type "material"
    /// selects the Material kind and any other value Weapon, and the item is picked by name.
    /// </summary>
    public static void handleInLabUpdateResult ( WWW www , GameManager gameManager , string name , string type ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "lab result is " + www.text );
                // The request url is logged too.
                Debug.Log ( "lab url is " + www.url );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Marks the lab as busy.
                    LabManager.Instance.labOnTheGo = true;
                    // upgradeTime is in seconds.
                    LabManager.Instance.updateDurationInSeconds = (int)decoded [ "upgradeTime" ];
                    // The countdown starts at the full duration, so the first tick shows no
                    // progress.
                    LabManager.Instance.timerTickInSeconds = LabManager.Instance.updateDurationInSeconds;
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Gold becomes the server total.
                    gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                    // Oil becomes the server total.
                    gameManager.currentOil = (int)decoded [ "playerNewOil" ];
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );

                    // An exact match on "material" is needed; every other string counts as Weapon.
                    LabManager.Instance.upgradeType = type == "material" ? LabManager.LabItemType.Material : LabManager.LabItemType.Weapon;
                    // Picks the item being researched after its kind is set.
                    LabManager.Instance.setUpdatingTypeByName ( name );

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Gem finish for lab research: takes the server's gems used and sets the countdown to 0.
    /// </summary>
    public static void handleFinishInLabResult ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "finish lab result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Gems used become the server total here, unlike the building finishes that
                    // add usedGem.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];
                    // Zero ends the countdown.
                    LabManager.Instance.timerTickInSeconds = 0;

                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );


                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// After a successful claim-all, the inbox is fetched again so handleGetMessagesResult rebuilds
    /// it.
    /// </summary>
    public static void handleClaimAllMessage ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "message result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Asks for the inbox again; its reply comes back through
                    // handleGetMessagesResult.
                    gameManager.sendGetMessagesRequest ( "messages" );

                }
                else {
                    // Without a server message a failure shows no toast.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Buys an extra slot for the barracks at index: the slot count and both gem totals come from
    /// the server.
    /// </summary>
    public static void handleBuySlot ( WWW www , GameManager gameManager ,int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "message result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Replaces the starting count of 3 set in handleMakeBarracksResult.
                    gameManager.slotCount[index]=(int)decoded["slotCount"];
                    // Gems purchased become the server total.
                    gameManager.gemsPurchased=(int)decoded["playerPurchasedGem"];

                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];

                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در دریافت اطلاعات" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }
    
    /// <summary>
    /// Buys a worker: WorkerManager is told first, then both gem totals come from the server.
    /// </summary>
    public static void handleBuyWorker ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "message result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Adds the worker locally before the gem totals change.
                    WorkerManager.Instance.newWorkerAccepted ();
                    // Gems purchased become the server total.
                    gameManager.gemsPurchased=(int)decoded["playerPurchasedGem"];

                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded [ "playerUsedGem" ];

                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در دریافت اطلاعات" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Claims one message's reward. XP and gems are taken first for every type. Then type 0,
    /// achievements and daily missions decode the reward keys in messageObj.data, while the other
    /// types take tickets from the response's "tickets" array and do their own bookkeeping, such as
    /// the midnight countdowns for login rewards. messageObj is read for the first three types and
    /// for starterDailyLoginReward, so it must not be null there.
    /// </summary>
    public static void handleClaimMessage(WWW www, GameManager gameManager ,int messageId, RewardManager.messageType type ,message messageObj = null, RewardManager.Reward rew = null)
    {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the claim reply.
                Debug.Log ( "message claim result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // The server's level after the claim.
                    int pLevel = (int)decoded["playerLevel"];
                    // XP gained is the new server XP minus the local XP; it is worked out before
                    // increaseXP changes xp.
                    int expnew = ( (int)decoded["playerXP"])- gameManager.xp;
                    // The gem gain is taken before gemsPurchased is overwritten below; after that
                    // the difference would be 0.
                    int gemnew = ( (int)decoded["playerPurchasedGem"])-gameManager.gemsPurchased;
                    // XP needed for the current level: level 10 needs 10*50 = 500, and level 250
                    // needs (250-199)*500+9950 = 35450.
                    int maxXP=gameManager.currentLevel<=200 ? gameManager.currentLevel * 50:(gameManager.currentLevel-199)*500+9950;
                    // A higher server level means the claim crossed a level boundary.
                    if ( pLevel>GameManager.Instance.currentLevel ) {
                      // Adds the XP left to finish the old level plus the server's XP in the new
                      // one: at level 10 with 450 of 500 and 30 new XP, 30 + 50 = 80.
                      gameManager.increaseXP((int)decoded["playerXP"] + (maxXP-gameManager.xp),true);
                    } else {
                      // Same level: only the difference is added.
                      gameManager.increaseXP(expnew,true);
                    }
                    // Gems purchased become the server total after the gain was read.
                    gameManager.gemsPurchased= (int)decoded [ "playerPurchasedGem" ];

                    // Type 0 is compared through its int value.
                    if (( int )type == 0)
                    {

                        // A null or empty data string skips the reward popup for type 0.
                        if (messageObj.data != null && !messageObj.data.Equals(string.Empty))
                        {
                            // data is a JSON array of reward keys.
                            string body=messageObj.data;
                            body.Replace("\\",string.Empty);

                            // A non-array text leaves rew1 null and the loop throws.
                            ArrayList rew1 =JSON.JsonDecode(body) as ArrayList;
                   
                            // Every reward is listed for the popup.
                            List<RewardManager.Reward> logRewards = new List<RewardManager.Reward>();

                            // Each key is looked up in RewardSDs; an unknown key throws.
                            for (int i=0;i<rew1.Count;i++)
                            {
                                // Each entry is cast to string.
                                string strin=rew1[i] as string;
                                // Converted to a client reward.
                                RewardManager.Reward rew2 = PatchManager.convertRewardFromServerTypeToClient( PatchManager.Instance.RewardSDs[strin]);
                                // Added to the popup list.
                                logRewards.Add(rew2);
                                // Keys containing "tkt" are tickets, which also go into the
                                // inventory.
                                if (strin.Contains("tkt"))
                                {
                                    // Tickets are kept for later use.
                                    RewardManager.Instance.rewardsInventoryList.Add(rew2);
                                }

                            }

                            // Shows every reward decoded from the data.
                            RewardManager.Instance.showRewardInUi (
                                     logRewards,  0
                                     , null);

                            // This call passes "message", which is not one of the values
                            // handleGetMessagesResult branches on.
                            GameManager.Instance.sendGetMessagesRequest("message");
                        }
                    }
                    else if (type == RewardManager.messageType.achievement || type == RewardManager.messageType.dailyMissionReward)
                    {

                        // Achievements and daily missions show the popup when data is set, or a
                        // gem and XP toast otherwise.
                        if (messageObj.data != null)
                        {
                            // Empty data also skips the popup.
                            if (messageObj.data != null && !messageObj.data.Equals(string.Empty))
                            {
                                // The same decoding as for type 0.
                                string body=messageObj.data;
                                body.Replace("\\",string.Empty);

                                // Reward keys array.
                                ArrayList rew1 =JSON.JsonDecode(body) as ArrayList;

                                // Every reward is listed for the popup.
                                List<RewardManager.Reward> logRewards = new List<RewardManager.Reward>();

                                // Each key must exist in RewardSDs.
                                for (int i=0;i<rew1.Count;i++)
                                {
                                    // Each entry is cast to string.
                                    string strin=rew1[i] as string;
                                    // Converted to a client reward.
                                    RewardManager.Reward rew2 = PatchManager.convertRewardFromServerTypeToClient( PatchManager.Instance.RewardSDs[strin]);
                                    // Added to the popup list.
                                    logRewards.Add(rew2);
                                    // Keys containing "tkt" go into the inventory too.
                                    if (strin.Contains("tkt"))
                                    {
                                        // Tickets are kept for later use.
                                        RewardManager.Instance.rewardsInventoryList.Add(rew2);
                                    }

                                }

                                // Shows every reward decoded from the data.
                                RewardManager.Instance.showRewardInUi (
                                         logRewards,  0
                                         , null);

                                // Passes "message" to sendGetMessagesRequest.
                                GameManager.Instance.sendGetMessagesRequest("message");
                            }
                        }
                        else
                        {
                            // With no data, the toast shows the XP and gem gains worked out above.
                            gameManager.showToastGemAndXp(expnew + string.Empty, gemnew + string.Empty);
                        }
                        // Daily mission rewards also ask for the mission list again.
                        if (type == RewardManager.messageType.dailyMissionReward)
                        {
                            // Refreshes daily missions.
                            gameManager.sendGetDailyMissionsRequest();
                        }
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers(false);
                        // The achievement handler marks this message id as claimed.
                        gameManager.getAchievmentHandler().claimMessage(messageId);
                        // Asks for the inbox again with "messages", which handleGetMessagesResult
                        // rebuilds from.
                        gameManager.sendGetMessagesRequest("messages");

                    }
                    else
                    {
                        // Other types carry their tickets in the response, each with a "name" key
                        // into RewardSDs and an "id".
                        ArrayList tickets= (ArrayList)decoded["tickets"];

                        // Rewards shown in one popup at the end.
                        List<RewardManager.Reward> listRew = new List<RewardManager.Reward>();

                        // Each ticket is added to the inventory and to the popup list.
                        for (int i=0;i<tickets.Count;i++)
                        {
                            // Each ticket entry is read as a table.
                            Hashtable ticket=tickets[i] as Hashtable;
                            // Looked up by name; an unknown name throws.
                            RewardManager.Reward rew1=PatchManager.convertRewardFromServerTypeToClient( PatchManager.Instance.RewardSDs[(string)ticket["name"]]);
                            // The ticket id is kept for later ticket requests.
                            rew1.ticketID=(int)ticket["id"];
                            // Tickets go into the inventory.
                            RewardManager.Instance.rewardsInventoryList.Add(rew1);
                            // And into the popup list.
                            listRew.Add(rew1);
                        }
                        // RemoveAt(0) drops the head of the claimable league list, so the claimed
                        // reward is taken to be the first one queued.
                        if ( type == RewardManager.messageType.weekLeagueReward ) {
                            RewardManager.Instance.claimableLeagueRewards.RemoveAt(0);

                        }
                        // Daily login: the UI child for this message id is disabled, and a gem or
                        // XP reward passed in is added to the popup.
                        if (type == RewardManager.messageType.dailyLoginReward)
                        {
                            // watch for the disable not to be confused with another daily login reward messages
                            RewardManager.Instance.disableChildWithId(messageId);
                            // rew is optional and only added when it is a gem or XP reward.
                            if (rew != null)
                            {
                                // Other reward kinds passed as rew are not listed.
                                if (rew.rType == RewardManager.RewardType.rewardGem ||
                                    rew.rType == RewardManager.RewardType.rewardXP)
                                {
                                    // Added to the popup list.
                                    listRew.Add(rew);
                                }
                            }
                        // Local time, so the countdown runs to the device's midnight.
                        DateTime now= System.DateTime.Now;
                        // The next local midnight.
                        DateTime todayMidNight = DateTime.Today.AddDays(1);

                        // At 21:30 this is 2.5 hours.
                        TimeSpan timeLeft= todayMidNight.Subtract(now);
                        // 2.5 hours becomes 9000 seconds, rounded down to an int.
                        int timeLeftInSec= (int)timeLeft.TotalSeconds;

                            // The reward is marked claimed until the countdown ends.
                            RewardManager.Instance.dailyLoginRewardAvailable= false;
                        // Seconds until the next daily reward.
                        RewardManager.Instance.nextMonthlyRewardTimer=timeLeftInSec;
                        }

                        // Starter daily reward: the same midnight countdown, then the first-week
                        // panel is refreshed and the body's non-ticket rewards are added.
                        if ( type == RewardManager.messageType.starterDailyLoginReward ) {


                            // Marks the starter reward claimed for today.
                            RewardManager.Instance.loginAvailabe = false;

                            // Local time.
                            DateTime now = System.DateTime.Now;
                            // The next local midnight.
                            DateTime todayMidNight = DateTime.Today.AddDays( 1 );

                            // Time left until midnight.
                            TimeSpan timeLeft = todayMidNight.Subtract( now );
                            // The same seconds-to-midnight value as in the daily login branch.
                            int timeLeftInSec = ( int )timeLeft.TotalSeconds;

                         
                            // Seconds until the next starter reward.
                            RewardManager.Instance.nextLoginAvailabletime = timeLeftInSec;

                            // An active object named "WeekDailyLoginGifts" must exist or Find
                            // returns null and this throws.
                            GameObject.Find("WeekDailyLoginGifts").GetComponent<FirstWeekLoginHandler>().initantiation(RewardManager.Instance.loginAvailableInt);

                            // The starter body is a JSON array of reward keys.
                            string body=messageObj.body;
                            body.Replace("\\",string.Empty);

                            // Reward keys array.
                            ArrayList rew1 =JSON.JsonDecode(body) as ArrayList;

                   
                            // Checks each key in the starter body.
                            for (int i=0;i<rew1.Count;i++)
                            {
                                // Each entry is cast to string.
                                string strin=rew1[i] as string;
                                // Keys containing "tkt" are skipped here; ticket rewards are
                                // listed from the response's tickets array above instead.
                                if (!strin.Contains("tkt"))
                                {
                                    // Converted to a client reward.
                                    RewardManager.Reward rew2 = PatchManager.convertRewardFromServerTypeToClient( PatchManager.Instance.RewardSDs[strin]);
                                    
                                    // Added to the popup list.
                                    listRew.Add(rew2);
                                }
                  

                            }

                        }

                       

                        // One popup shows the tickets together with any gem, XP or starter
                        // rewards.
                        RewardManager.Instance.showRewardInUi (
                                 listRew, 0
                                 , null);
                    }

                    // Final HUD refresh for every successful claim.
                    GameManager.Instance.updateUiNumbers ( false );
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در دریافت اطلاعات" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Boosts a mine or a barracks with gems. Mine mode expects "boosted" and barracks mode "okay";
    /// each success path returns early, so the error toast below runs only when the expected status
    /// is missing.
    /// </summary>
    public static void handleBoostResult (WWW www, GameManager gameManager, int mineIndex, bool barracksMode)
    {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // barracksMode picks which status counts as success.
                if ( !barracksMode )
                {
                    // Mine mode needs the status "boosted".
                    if (decoded != null && decoded["status"].Equals("boosted"))
                    {
                        // Fixed toast for the mine boost.
                        gameManager.showToast("معدن شما برای 24 ساعت تقویت شد", false);
                        // Gems used become the server total.
                        gameManager.gemsUsed = (int)decoded["playerUsedGem"];
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers(false);
                        // Marks the mine at mineIndex as boosted.
                        gameManager.MineBoosting[mineIndex] = true;
                        // Refreshes building states.
                        gameManager.UpdateBuildingStates();
                        // Returning skips the error handling below.
                        return;
                    }
                }
                else if ( decoded != null && decoded[ "status" ].Equals( "okay" ) )
                {
                    // Fixed toast for the barracks boost.
                    gameManager.showToast( "اسلحه سازی برای 2 ساعت تقویت شد", false );
                    // Gems used become the server total.
                    gameManager.gemsUsed = (int)decoded[ "playerUsedGem" ];
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers(false);
                    // mineIndex is used as the barracks index in this mode.
                    gameManager.BarracksBoosting[mineIndex] = true;
                    // 7200 seconds is two hours; unlike the ticket boost, the timer's maximum is
                    // not set here.
                    gameManager.BarracksBoostingTimer[mineIndex] = 7200;
                    // Refreshes building states.
                    gameManager.UpdateBuildingStates();
                    // Returning skips the error handling below.
                    return;
                }

                // Reached when the expected status is missing; a null decoded throws here.
                if ( decoded [ "message" ] != null ) {
                    gameManager.showToast ( (string)decoded [ "message" ] , true );
                }
                else {
                    // Fixed error toast when no message is given.
                    gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                }
                // Logs the unhandled status.
                Debug.Log ( "unhandled type" );

            }
        }
    }

    /// <summary>
    /// Shows an award: a positive gemReward shows a gem toast and takes the gem total, otherwise
    /// moneyReward shows a gold toast and takes the gold total.
    /// </summary>
    public static void handleGetAward ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the award reply.
                Debug.Log ( "finish lab result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {

                    // A gemReward of 0 or less selects the gold path.
                    if ( (int)decoded [ "gemReward" ] > 0 ) {
                        // Gem toast shows the reward amount.
                        gameManager.showToastGem ( (int)decoded [ "gemReward" ] + string.Empty );
                        // Gems purchased become the server total.
                        gameManager.gemsPurchased = (int)decoded [ "playerPurchasedGem" ];
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );
                    }
                    else {
                        // Gold toast shows the money reward.
                        gameManager.showToastGold ( (int)decoded [ "moneyReward" ] + string.Empty );
                        // Gold becomes the server total.
                        gameManager.currentGold = (int)decoded [ "playerNewMoney" ];
                        // Refreshes the HUD.
                        gameManager.updateUiNumbers ( false );
                    }

                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    public static void handleOnlineResult ( WWW www , GameManager gameManager ) {

        if ( www.responseHeaders.Count > 0 ) {
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {


                }

            }
        }

    }

    /// <summary>
    /// Uses a time ticket on a building upgrade. Gold and oil totals are taken, the ticket leaves
    /// the inventory, and the building's timer becomes 0 when the server sends no "upgrade" or the
    /// seconds left until its endTime otherwise. A toast follows with the server message or a
    /// localised ticket_used text.
    /// </summary>
    public static void handleUseTicketForUpdateRequest ( WWW www , GameManager gameManager, BuildingHandler.BuildingTypes type, int id, int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Logs the raw reply on success.
                    Debug.Log ( www.text );
                    // This reply names the totals totalMoney and totalOil.
                    GameManager.Instance.currentGold = (int)decoded [ "totalMoney" ];
                    // Oil becomes the server total.
                    GameManager.Instance.currentOil = (int)decoded [ "totalOil" ];
                    // Removes the ticket by the id the server returns.
                    RewardManager.Instance.removeTicketFromInventory( (int)decoded [ "ticketId" ] );

                    // Refreshes the HUD.
                    GameManager.Instance.updateUiNumbers( false );

                    // No upgrade object means the ticket finished the upgrade.
                    if ( decoded[ "upgrade" ] == null )
                    {
                        // Zero ends the upgrade for this type and index.
                        SetBuildingTimerByTypeAndIndex( type, index, 0 );

                    }
                    else
                    {
                        // The upgrade object holds the new end time.
                        Hashtable data = (Hashtable)decoded[ "upgrade" ];
                        // Milliseconds are turned into seconds before subtracting now: an endTime
                        // of 5,000,000 ms and a timestamp of 4940 give 60.
                        int ce = (int)(((long)data[ "endTime" ] / 1000) - GetTimeStamp());
                        // The timer now counts the remaining seconds.
                        SetBuildingTimerByTypeAndIndex( type, index, ce );
                    }
                    // Rebuilds the ticket choices for the ticket dialog.
                    RewardManager.Instance.makeTimeTicketsForUseTicketDialog();
                    // A server message, if any, is shown on success too.
                    if ( decoded[ "message" ] != null )
                    {
                        gameManager.showToast( (string)decoded[ "message" ], true );
                    }
                    else
                    {
                        // Otherwise the localised ticket_used text is shown.
                        gameManager.showToast( LanguageManager.Instance.GetText( LanguageManager.ShowableMessages.ticket_used,false),false );
                    }
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                }

            }
        }

    }

    /// <summary>
    /// Writes seconds into the timer field matching type on GameManager.Instance. Inventory, town
    /// hall, lab and armory have one field each and ignore index; the others index a per-slot
    /// array, which throws when index is out of range.
    /// </summary>
    public static void SetBuildingTimerByTypeAndIndex( BuildingHandler.BuildingTypes type, int index, int seconds)
    {
        // Chooses the timer field by building type.
        switch (type)
        {
            case BuildingHandler.BuildingTypes.goldStorage:
                // Per-slot gold storage timer.
                GameManager.Instance.goldStorageTimer[index] = seconds;
                break;

            // Oil storage has a per-slot timer too.
            case BuildingHandler.BuildingTypes.oilStorage:
                // Per-slot oil storage timer.
                GameManager.Instance.oilStorageTimer[index] = seconds;
                break;


            // The inventory has one timer.
            case BuildingHandler.BuildingTypes.inventory:
                // index is not used.
                GameManager.Instance.inventoryTimer = seconds;
                break;


            // The town hall has one timer.
            case BuildingHandler.BuildingTypes.townHall:
                // index is not used.
                GameManager.Instance.townHallTimer = seconds;
                break;


            // Barracks have a per-slot timer.
            case BuildingHandler.BuildingTypes.barracks:
                // Per-slot barracks timer.
                GameManager.Instance.barracksTimer[index] = seconds;
                break;


            // Oil barracks have a per-slot timer.
            case BuildingHandler.BuildingTypes.oilBarracks:
                // Per-slot oil barracks timer.
                GameManager.Instance.oilbarracksTimer[index] = seconds;
                break;


            // The lab has one timer.
            case BuildingHandler.BuildingTypes.lab:
                // index is not used.
                GameManager.Instance.labTimer = seconds;
                break;


            // The armory has one timer.
            case BuildingHandler.BuildingTypes.armory:
                // index is not used.
                GameManager.Instance.ArmoryTimer = seconds;
                break;

            // Gold mines have a per-slot timer.
            case BuildingHandler.BuildingTypes.goldMine:
                // Per-slot mine timer.
                GameManager.Instance.goldMineTimer[index] = seconds;
                break;

            // Oil drills have a per-slot timer.
            case BuildingHandler.BuildingTypes.oilDrill:
                // Per-slot drill timer.
                GameManager.Instance.OilDrillTimer[index] = seconds;
                break;

            // Any other type changes nothing and only logs.
            default:
                Debug.Log("che amme ei akhe ??");
                break;



               
        }
    }

        /// <summary>
        /// Uses a ticket outside a building: takes gold and oil totals and asks for the ticket list
        /// again instead of removing the ticket locally.
        /// </summary>
        public static void handleUseTicketRequest( WWW www, GameManager gameManager)
    {
        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Gold becomes the server total.
                    GameManager.Instance.currentGold = (int)decoded [ "totalMoney" ];
                    // Oil becomes the server total.
                    GameManager.Instance.currentOil = (int)decoded [ "totalOil" ];
                    // Refreshes the HUD.
                    GameManager.Instance.updateUiNumbers ( false );
                    // The fresh list replaces the inventory through handleGetTicketsUrl.
                    GameManager.Instance.sendGetTicketsRequest ();
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                }

            }
        }
    }

    /// <summary>
    /// Uses a time ticket on lab research: takes the totals, asks for the ticket list again, sets
    /// the lab countdown from the upgrade end time, or 0 when there is none, and removes the ticket
    /// locally.
    /// </summary>
    public static void handleUseTicketInLabRequest ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Gold becomes the server total.
                    GameManager.Instance.currentGold = (int)decoded [ "totalMoney" ];
                    // Oil becomes the server total.
                    GameManager.Instance.currentOil = ( int )decoded [ "totalOil" ];
                    // Refreshes the HUD.
                    GameManager.Instance.updateUiNumbers ( false );
                    // Asks for the ticket list again.
                    GameManager.Instance.sendGetTicketsRequest ();
                    // The upgrade object may be absent, meaning the research is finished.
                    Hashtable data = (Hashtable)decoded["upgrade"];
                    // null gives 0; otherwise milliseconds / 1000 minus now, for example 5,000,000
                    // ms at timestamp 4940 leaves 60.
                    LabManager.Instance.timerTickInSeconds = (data==null) ? 0:(int)((((long)data[ "endTime" ])/1000)-ResultHandler.GetTimeStamp());
                    // Removes the ticket locally as well.
                    RewardManager.Instance.removeTicketFromInventory((int)decoded[ "ticketId" ]);

                    // Rebuilds the lab ticket choices.
                    RewardManager.Instance.makeTimeTicketsForUseLabDialog();
                    
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                }

            }
        }

    }

    /// <summary>
    /// Uses a ticket on weapon building: takes the totals, removes the ticket, rebuilds the weapon
    /// ticket choices, reloads weapons through a coroutine and asks for the ticket list again.
    /// </summary>
    public static void handleUseTicketForBuildWeaponRequest ( WWW www , GameManager gameManager ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Gold becomes the server total.
                    GameManager.Instance.currentGold = ( int )decoded[ "totalMoney" ];
                    // Oil becomes the server total.
                    GameManager.Instance.currentOil = ( int )decoded[ "totalOil" ];
                    // Removes the ticket locally.
                    RewardManager.Instance.removeTicketFromInventory( (int)decoded[ "ticketId" ]);
                    // Rebuilds the weapon ticket choices.
                    RewardManager.Instance.makeTimeTicketsForUseWeaponDialog();
                    // sendGetWeaponsRequest is an iterator, so it must run through StartCoroutine
                    // on a live MonoBehaviour.
                    GameManager.Instance.StartCoroutine( GameManager.Instance.sendGetWeaponsRequest() );
                    // Refreshes the HUD.
                    GameManager.Instance.updateUiNumbers ( false );
                    // Asks for the ticket list again.
                    GameManager.Instance.sendGetTicketsRequest ();
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                }

            }
        }

    }

    /// <summary>
    /// Uses a boost ticket on a gold mine, oil drill, barracks or oil barracks at index. Both the
    /// maximum and the current boost timer are set to the upgrade's duration, so the boost starts
    /// full. Other types only remove the ticket and refresh.
    /// </summary>
    public static void handleUseBoostTicketRequest ( WWW www , GameManager gameManager, BuildingHandler.BuildingTypes type,int id,int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Gold becomes the server total.
                    GameManager.Instance.currentGold = (int)decoded [ "totalMoney" ];
                    // Oil becomes the server total.
                    GameManager.Instance.currentOil = ( int)decoded[ "totalOil" ];
                    // The upgrade's duration is read for each of the four boosted types, so a
                    // missing "upgrade" throws there.
                    Hashtable data = (Hashtable)decoded [ "upgrade" ];

                    // Mine boost.
                    if ( type == BuildingHandler.BuildingTypes.goldMine )
                    {
                        // Marks the mine as boosted.
                        GameManager.Instance.MineBoosting[ index ] = true;
                        // The maximum gives the full length used for progress.
                        GameManager.Instance.goldMineBoostTimerMax[ index ] = 
                            ( int )data[ "duration" ];
                        // The current timer starts at the same value.
                        GameManager.Instance.goldMineBoostTimer[ index ] = 
                            (int )data[ "duration" ];
                    }else if ( type == BuildingHandler.BuildingTypes.oilDrill ) {
                        // Drill boost.
                        GameManager.Instance.DrillBossting[ index ] = true;
                        // Drill maximum.
                        GameManager.Instance.DrillBoostTimerMax[ index ] =
                            ( int )data [ "duration" ];
                        // Drill current timer.
                        GameManager.Instance.DrillBoostTimer[ index ] =
                            ( int )data [ "duration" ];
                    }
                    else if ( type == BuildingHandler.BuildingTypes.barracks ) {
                        // Barracks boost.
                        GameManager.Instance.BarracksBoosting[ index ] = true;
                        // Barracks maximum.
                        GameManager.Instance.BarracksBoostingTimerMax[ index ] =
                            ( int )data [ "duration" ];
                        // Barracks current timer.
                        GameManager.Instance.BarracksBoostingTimer[ index ] =
                            ( int )data [ "duration" ];
                    }

                    else if ( type == BuildingHandler.BuildingTypes.oilBarracks ) {
                        // Oil barracks boost.
                        GameManager.Instance.OilBarracksBoosting[ index ] = true;
                        // Oil barracks maximum.
                        GameManager.Instance.OilBarracksBoostingTimerMax[ index ] =
                            ( int )data [ "duration" ];
                        // Oil barracks current timer.
                        GameManager.Instance.OilBarracksBoostingTimer[ index ] =
                            ( int )data [ "duration" ];
                    }
                    // Removes the ticket locally.
                    RewardManager.Instance.removeTicketFromInventory( (int)decoded[ "ticketId" ] );

                    // Refreshes building states after the flags.
                    GameManager.Instance.UpdateBuildingStates();
                    // Refreshes the HUD.
                    GameManager.Instance.updateUiNumbers( false );
                    // Rebuilds the boost ticket choices.
                    RewardManager.Instance.makeBoostTicketsForUseTicketDialog();
                    // Fixed success toast.
                    gameManager.showToast("ساختمان شما تقویت شد",false);
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                }

            }
        }

    }

    /// <summary>
    /// Rebuilds the ticket inventory from the server list, storing each ticket's id on a reward
    /// converted from RewardSDs, then shows it. A reply without a tickets array leaves the
    /// inventory unchanged.
    /// </summary>
    public static void handleGetTicketsUrl ( WWW www , GameManager gameManager) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Logs the ticket list.
                    Debug.Log ( www.text );
                    // A missing key gives null, checked next.
                    ArrayList tickets = (ArrayList)decoded["tickets"];
                    // The inventory is cleared only when a list arrived, so a reply without one
                    // keeps the old tickets.
                    if ( tickets != null ) {
                        // An empty array still clears everything.
                        RewardManager.Instance.rewardsInventoryList.Clear ();
                        // Adds each ticket in server order.
                        for(int i=0;i<tickets.Count;i++)
                        {
                            // Each ticket entry is read as a table.
                            Hashtable ticketHash = tickets [ i ] as Hashtable;
                            // Ticket id.
                            int id =(int)ticketHash[ "id" ];
                            // The name is the RewardSDs key.
                            string name=(string)ticketHash["name"];

                           // An unknown name throws KeyNotFoundException and stops the rebuild
                           // with the list only partly filled.
                           RewardSD rewSD= GameManager.Instance.patchManager.RewardSDs[name];
                            // Converted to the client reward form.
                            RewardManager.Reward rew = PatchManager.convertRewardFromServerTypeToClient( rewSD);
                            // The id lets later ticket requests name this ticket.
                            rew.ticketID = id;
                            // Added to the inventory.
                            RewardManager.Instance.rewardsInventoryList.Add(rew);
                        }
                        // Shows the rebuilt inventory.
                        RewardManager.Instance.showRewardsInventory();
                    }
                    
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                }

            }
        }

    }

    /// <summary>
    /// Buys a shield: its length in seconds is the end time minus the start time, and both gem
    /// totals are replaced.
    /// </summary>
    public static void handleBuyShieldResult ( WWW www , GameManager gameManager , int shieldIndex ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // Both times are in milliseconds, so the difference is divided by 1000:
                    // 86,400,000 ms becomes 86400 seconds.
                    gameManager.shieldTimer=(int)((((long)decoded["shieldEndTime"])-((long)decoded ["shieldStartTime"]))/1000);
                    // Gems purchased become the server total.
                    gameManager.gemsPurchased=(int)decoded["playerPurchasedGem"];
                    // Gems used become the server total.
                    gameManager.gemsUsed=(int)decoded["playerUsedGem"];
                    // Fixed success toast.
                    gameManager.showToast("سپر دفاعی فعال شد!",false);
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers(false);
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }


    /// <summary>
    /// Cancels a weapon queue: the refunded gold and oil totals come from the server and the weapon
    /// state is reloaded.
    /// </summary>
    public static void handleCancellWeapons ( WWW www , GameManager gameManager , int index ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {

                    // This reply names the totals playerMoney and playerOil.
                    gameManager.currentGold=(int)decoded["playerMoney"];
                    // Oil becomes the server total.
                    gameManager.currentOil = ( int)decoded[ "playerOil" ];
                    // Fixed toast confirming the cancel.
                    gameManager.showToast ( "صف ساخت اسلحه لغو شد" , false );
                    // Refreshes the HUD.
                    gameManager.updateUiNumbers ( false );
                    // The queue is rebuilt from the server instead of being cleared locally.
                    GameManager.Instance.StartCoroutine(GameManager.Instance.sendGetWeaponsRequest());
                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }
 

    /// <summary>
    /// Builds a top-players list. type picks the response key: attack reads topAttackers, defence
    /// topDefenders, rob topRobbers and rank topRatingPlayers. Each entry becomes a TopsPlayer with
    /// a type-specific wins or loot value.
    /// </summary>
    public static void handleGetTopsResult ( WWW www , GameManager gameManager,string type ) {

        // No headers means no action.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                //success - parse data here

                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // Logs the reply.
                Debug.Log ( "messages result is " + www.text );
                // Success is "okay".
                if ( decoded != null && decoded [ "status" ].Equals ( "okay" ) ) {
                    // An unrecognised type keeps this default key.
                    string typeS = "topAttackers";
                    // Exact string comparisons; each later match overwrites typeS.
                    if (type == "attack" )
                    {
                        // Attack uses topAttackers.
                        typeS = "topAttackers";
                    }
                    if ( type == "defence" ) {
                        // Defence uses topDefenders.
                        typeS = "topDefenders";
                    }
                    if ( type == "rob" ) {
                        // Rob uses topRobbers.
                        typeS = "topRobbers";
                    }
                    if ( type == "rank" ) {
                        // Rank uses topRatingPlayers.
                        typeS = "topRatingPlayers";
                    }

                    // A missing list throws at Count.
                    ArrayList attackers = (ArrayList) decoded[ typeS ];
                    // List of TopsPlayer objects for the board.
                    ArrayList finalL = new ArrayList();


                    // Converts each entry in server order.
                    for ( int i = 0 ; i < attackers.Count ; i++ ) {
                        // Each entry is read as a table.
                        Hashtable innerDec = attackers [ i ] as Hashtable;
                        // Fresh player object.
                        TopsPlayer tmp = new TopsPlayer();

                        // Player id.
                        tmp.playerId =(int) innerDec[ "id" ];
                        // Nickname.
                        tmp.nickName = (string)innerDec[ "nickName" ];
                        // Rating is read for every type.
                        tmp.rating = (int)innerDec[ "rating" ];
                        // Level.
                        tmp.level = (int)innerDec[ "level" ];
                        // League level.
                        tmp.league = (int)innerDec[ "leagueLevel" ];
                        if ( type == "attack") {
                            // Attack wins come from totalWins.
                            tmp.wins = (int)innerDec [ "totalWins" ];
                        }
                        if ( type == "defence" ) {
                            // Defence wins come from winDefences.
                            tmp.wins = (int)innerDec [ "winDefences" ];
                        }
                        if ( type == "rob" ) {
                            // Rob lists fill loot instead of wins.
                            tmp.loot =(int) innerDec [ "totalLoot" ];
                        }
                        if ( type == "rank" ) {
                            // Rank reads rating again, the same value as above.
                            tmp.rating = (int)innerDec [ "rating" ];
                        }
                        // Added to the board list.
                        finalL.Add(tmp);

                    }

                    // type is passed on so the board knows which list it shows.
                    gameManager.initiateTopsBoard(finalL,type);


                }
                else {
                    // Failure shows the server message if there is one.
                    if ( decoded [ "message" ] != null ) {
                        gameManager.showToast ( (string)decoded [ "message" ] , true );
                    }
                    else {
                        // Fixed error toast when no message is given.
                        gameManager.showToast ( "خطا در ارتباط با سرور" , true );
                    }
                    // Logs the unhandled status.
                    Debug.Log ( "unhandled type" );
                }

            }
        }

    }

    /// <summary>
    /// Saves changed static data tables. For each section present (building, weapon, league,
    /// material, reward) it cuts that section out of the body with LitJson, saves it under its
    /// version and records the version. PatchManager then initialises and the profile is requested,
    /// so the profile arrives after the new tables are in place.
    /// </summary>
    public static void handleUpdateChecker ( WWW www , GameManager gameManager) {
        // Logs the body before the header check.
        Debug.Log("static Data : "+www.text);
        // No headers means no action, and the profile is not requested.
        if ( www.responseHeaders.Count > 0 ) {
            // Only HTTP 200 is processed.
            if ( parseResponseCode ( www.responseHeaders [ "STATUS" ] ) == 200 ) {
                // Logs the body again inside the check.
                Debug.Log ( "static Data : " + www.text );
                // Used only to test which sections are present and to read the version numbers;
                // indexing a null decoded throws.
                Hashtable decoded = JSON.JsonDecode ( www.text ) as Hashtable;
                // A section counts as present when its key is not null.
                if ( decoded [ "buildingSD" ] != null ) {
                    
                        // The whole body is parsed again with LitJson so the section can be
                        // written back out as JSON text.
                        JsonData originalOBJ=JsonMapper.ToObject(www.text);
                        // Takes only the building section.
                        JsonData patchOBJ=(JsonData)originalOBJ[ "buildingSD" ];
                        string test=JSON.JsonDecode ( www.text ) as string;
                
                        // Saved under "buildingPatch" with its buildingVer.
                        PatchManager.savePatchFile ( (int)decoded [ "buildingVer" ],JsonMapper.ToJson ( patchOBJ ),"buildingPatch" );
                        // The version is recorded after the file is saved.
                        PatchManager.setBuildingVer ( (int)decoded [ "buildingVer" ] );
                    

                   
                }
                // The same steps for the weapon section.
                if ( decoded [ "weaponSD" ] != null ) {

                    // Reparses the whole body.
                    JsonData originalOBJ=JsonMapper.ToObject(www.text);
                    // Takes the weapon section.
                    JsonData patchOBJ=(JsonData)originalOBJ[ "weaponSD" ];
                    string test=JSON.JsonDecode ( www.text ) as string;
                            // Saved under "weaponPatch".
                            PatchManager.savePatchFile ( (int)decoded [ "weaponVer" ],JsonMapper.ToJson ( patchOBJ ),"weaponPatch" );
                            // Records weaponVer.
                            PatchManager.setWeaponVer ( (int)decoded [ "weaponVer" ] );

                        }

                        // The same steps for the league section.
                        if ( decoded [ "leagueSD" ] != null ) {

                            // Reparses the whole body.
                            JsonData originalOBJ=JsonMapper.ToObject(www.text);
                            // Takes the league section.
                            JsonData patchOBJ=(JsonData)originalOBJ[ "leagueSD" ];
                            string test=JSON.JsonDecode ( www.text ) as string;
                            // Saved under "leaguePatch".
                            PatchManager.savePatchFile ( (int)decoded [ "leagueVer" ],JsonMapper.ToJson ( patchOBJ ),"leaguePatch" );
                            // Records leagueVer.
                            PatchManager.setLeagueVer ( (int) decoded [ "leagueVer" ] );
                        }

                        // The same steps for the material section.
                        if ( decoded [ "materialSD" ] != null ) {

                            // Reparses the whole body.
                            JsonData originalOBJ=JsonMapper.ToObject(www.text);
                            // Takes the material section.
                            JsonData patchOBJ=(JsonData)originalOBJ[ "materialSD" ];
                            string test=JSON.JsonDecode ( www.text ) as string;
                            // Saved under "materialPatch".
                            PatchManager.savePatchFile ( (int)decoded [ "materialVer" ],JsonMapper.ToJson ( patchOBJ ),"materialPatch" );
                            // Records materialVer.
                            PatchManager.setMaterialVer ( (int)decoded [ "materialVer" ] );
                        }
                        // The same steps for the reward section, whose keys feed RewardSDs.
                        if (decoded["rewardSD"] != null)
                        {

                            // Reparses the whole body.
                            JsonData originalOBJ = JsonMapper.ToObject(www.text);
                            // Takes the reward section.
                            JsonData patchOBJ = (JsonData)originalOBJ["rewardSD"];
                            string test = JSON.JsonDecode(www.text) as string;
                            // Saved under "rewardPatch".
                            PatchManager.savePatchFile( (int)decoded[ "rewardVer" ], JsonMapper.ToJson( patchOBJ ), "rewardPatch");
                            // Records rewardVer.
                            PatchManager.setRewardVer((int)decoded["rewardVer"]);
                        }



                    // Runs after all sections are saved.
                    PatchManager.Instance.InitiationTime ();
                  // Logs the step.
                  Debug.Log("AMmme");

                   // The profile is requested last, after static data is ready.
                   gameManager.sendGetProfileRequest();
                }

              


            }

        }


  public static void handleGetMissionsRequest ( WWW www) {
      
    }

    /// <summary>
    /// Set to true by handleGoogleTokenCheckResult and handleRegisterResult on any HTTP 200; this
    /// class never sets it back to false.
    /// </summary>
    public static bool isRegisterd = false;
}

/*
 * Holds two static-data payloads, achievements and avatar data, each as a single list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticDataAchievementResponse
{
    public List<Achievement> achievements;
}

public class StaticDataAvatarResponse
{
    public List<AvatarStaticData> avatarSD;
}

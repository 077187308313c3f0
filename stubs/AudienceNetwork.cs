// Stand-in for Facebook Audience Network's AdChoices component (a field type only).
using UnityEngine;

namespace AudienceNetwork
{
    public class AdChoices : MonoBehaviour { }
}

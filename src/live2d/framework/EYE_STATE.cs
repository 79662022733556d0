/*
 * Names the five states of an eye cycle: first, interval, closing, closed, opening.
 */
using UnityEngine;


namespace live2d.framework
{
    enum EYE_STATE
    {
        STATE_FIRST,
        STATE_INTERVAL,
        STATE_CLOSING,
        STATE_CLOSED,
        STATE_OPENING

    }
}

/*
 * Draws an on-screen panel with two buttons, each of which sends a fixed receipt string to
 * ReceiptValidator.Instance.ValidateReceipt. The panel then shows the result and how long the call
 * took. Pressing a button sets waitingData, stamps the start time and clears the previous result.
 * The validator later calls onReceiptValidationFinish, which stops the waiting bar, stores the
 * elapsed wall-clock time and maps the two flags to a text. Between those two steps OnGUI keeps
 * redrawing the labels from the shared fields, so the panel updates as soon as the callback has
 * run.
 */
using System;
using UnityEngine;

/// <summary>
/// The attribute makes OnGUI also run in the editor outside play mode, so the panel can be seen and
/// positioned there.
/// </summary>
[ExecuteInEditMode]
public class ReceiptValidatorTester : MonoBehaviour
{
    /// <summary>
    /// Screen position of the panel's top-left corner. All the rectangles inside the group are
    /// relative to this point.
    /// </summary>
    public int boxPosX = 0;
    public int boxPosY = 190;

    /// <summary>
    /// Sent unchanged by the first button. The string is passed on as a whole and never parsed
    /// here.
    /// </summary>
    private const string validReceipt = "ewoJInNpZ25hdHVyZSIgPSAiQWswSjAvcXRwUUxVaytkZ2xuZnM5dTBxSUsxc2RBV1FaWFFRbGdGT29MSWN6dVpJVEJ3MWJYQlo0enN6TWZyeGZ1bGJmS3hsWWVKSThCbitCdEVZYnB1RGc3NldWaUpSVU1CSTJrT3Q5aGt0MWc1NTBXT0VldjJZblpzWG5jWDZVcUZXVS82UzF0NXU4R09BeWYwdHhXOFlVSEp0Z2FGYjlCZUlBZTc3bUpUTkFBQURWekNDQTFNd2dnSTdvQU1DQVFJQ0NHVVVrVTNaV0FTMU1BMEdDU3FHU0liM0RRRUJCUVVBTUg4eEN6QUpCZ05WQkFZVEFsVlRNUk13RVFZRFZRUUtEQXBCY0hCc1pTQkpibU11TVNZd0pBWURWUVFMREIxQmNIQnNaU0JEWlhKMGFXWnBZMkYwYVc5dUlFRjFkR2h2Y21sMGVURXpNREVHQTFVRUF3d3FRWEJ3YkdVZ2FWUjFibVZ6SUZOMGIzSmxJRU5sY25ScFptbGpZWFJwYjI0Z1FYVjBhRzl5YVhSNU1CNFhEVEE1TURZeE5USXlNRFUxTmxvWERURTBNRFl4TkRJeU1EVTFObG93WkRFak1DRUdBMVVFQXd3YVVIVnlZMmhoYzJWU1pXTmxhWEIwUTJWeWRHbG1hV05oZEdVeEd6QVpCZ05WQkFzTUVrRndjR3hsSUdsVWRXNWxjeUJUZEc5eVpURVRNQkVHQTFVRUNnd0tRWEJ3YkdVZ1NXNWpMakVMTUFrR0ExVUVCaE1DVlZNd2daOHdEUVlKS29aSWh2Y05BUUVCQlFBRGdZMEFNSUdKQW9HQkFNclJqRjJjdDRJclNkaVRDaGFJMGc4cHd2L2NtSHM4cC9Sd1YvcnQvOTFYS1ZoTmw0WElCaW1LalFRTmZnSHNEczZ5anUrK0RyS0pFN3VLc3BoTWRkS1lmRkU1ckdYc0FkQkVqQndSSXhleFRldngzSExFRkdBdDFtb0t4NTA5ZGh4dGlJZERnSnYyWWFWczQ5QjB1SnZOZHk2U01xTk5MSHNETHpEUzlvWkhBZ01CQUFHamNqQndNQXdHQTFVZEV3RUIvd1FDTUFBd0h3WURWUjBqQkJnd0ZvQVVOaDNvNHAyQzBnRVl0VEpyRHRkREM1RllRem93RGdZRFZSMFBBUUgvQkFRREFnZUFNQjBHQTFVZERnUVdCQlNwZzRQeUdVakZQaEpYQ0JUTXphTittVjhrOVRBUUJnb3Foa2lHOTJOa0JnVUJCQUlGQURBTkJna3Foa2lHOXcwQkFRVUZBQU9DQVFFQUVhU2JQanRtTjRDL0lCM1FFcEszMlJ4YWNDRFhkVlhBZVZSZVM1RmFaeGMrdDg4cFFQOTNCaUF4dmRXLzNlVFNNR1k1RmJlQVlMM2V0cVA1Z204d3JGb2pYMGlreVZSU3RRKy9BUTBLRWp0cUIwN2tMczlRVWU4Y3pSOFVHZmRNMUV1bVYvVWd2RGQ0TndOWXhMUU1nNFdUUWZna1FRVnk4R1had1ZIZ2JFL1VDNlk3MDUzcEdYQms1MU5QTTN3b3hoZDNnU1JMdlhqK2xvSHNTdGNURXFlOXBCRHBtRzUrc2s0dHcrR0szR01lRU41LytlMVFUOW5wL0tsMW5qK2FCdzdDMHhzeTBiRm5hQWQxY1NTNnhkb3J5L0NVdk02Z3RLc21uT09kcVRlc2JwMGJzOHNuNldxczBDOWRnY3hSSHVPTVoydG04bnBMVW03YXJnT1N6UT09IjsKCSJwdXJjaGFzZS1pbmZvIiA9ICJld29KSW05eWFXZHBibUZzTFhCMWNtTm9ZWE5sTFdSaGRHVXRjSE4wSWlBOUlDSXlNREV5TFRBNExUQTNJREV5T2pBMU9qUTRJRUZ0WlhKcFkyRXZURzl6WDBGdVoyVnNaWE1pT3dvSkluVnVhWEYxWlMxcFpHVnVkR2xtYVdWeUlpQTlJQ0kyWm1GaE9HUmlOR05qTVdRMk5EYzBaRFZpT0RJNE1XTTBPREJtTkRVNU0yRTJNRFUyWWpobUlqc0tDU0p2Y21sbmFXNWhiQzEwY21GdWMyRmpkR2x2YmkxcFpDSWdQU0FpTVRBd01EQXdNREExTkRFek1UUTNNaUk3Q2draVluWnljeUlnUFNBaU1TNDBMamNpT3dvSkluUnlZVzV6WVdOMGFXOXVMV2xrSWlBOUlDSXhNREF3TURBd01EVTFNRGszT1RVNElqc0tDU0p4ZFdGdWRHbDBlU0lnUFNBaU1TSTdDZ2tpYjNKcFoybHVZV3d0Y0hWeVkyaGhjMlV0WkdGMFpTMXRjeUlnUFNBaU1UTTBORE0yTmpNME9EQXdNQ0k3Q2draWNISnZaSFZqZEMxcFpDSWdQU0FpWTI5dExtUmxaR0ZzYjNKa0xuSjFibTVwYm1kbWNtVmtMblpoYkhWbGNHRmphekVpT3dvSkltbDBaVzB0YVdRaUlEMGdJalUwT1RVNE5qa3lNQ0k3Q2draVltbGtJaUE5SUNKamIyMHVaR1ZrWVd4dmNtUXVjblZ1Ym1sdVoyWnlaV1FpT3dvSkluQjFjbU5vWVhObExXUmhkR1V0YlhNaUlEMGdJakV6TkRZeE5qY3pNek13TURBaU93b0pJbkIxY21Ob1lYTmxMV1JoZEdVaUlEMGdJakl3TVRJdE1EZ3RNamdnTVRVNk1qSTZNVE1nUlhSakwwZE5WQ0k3Q2draWNIVnlZMmhoYzJVdFpHRjBaUzF3YzNRaUlEMGdJakl3TVRJdE1EZ3RNamdnTURnNk1qSTZNVE1nUVcxbGNtbGpZUzlNYjNOZlFXNW5aV3hsY3lJN0Nna2liM0pwWjJsdVlXd3RjSFZ5WTJoaGMyVXRaR0YwWlNJZ1BTQWlNakF4TWkwd09DMHdOeUF4T1Rvd05UbzBPQ0JGZEdNdlIwMVVJanNLZlE9PSI7CgkiZW52aXJvbm1lbnQiID0gIlNhbmRib3giOwoJInBvZCIgPSAiMTAwIjsKCSJzaWduaW5nLXN0YXR1cyIgPSAiMCI7Cn0=";
    /// <summary>
    /// Sent unchanged by the second button. It goes through exactly the same call as the first
    /// string.
    /// </summary>
    private const string invalidReceipt = "ewoJInNpZ25hdHVyZSIgPSAiQWswSjAvcXRwUUxVaytkZ2xuZnM5dTBxSUsxc2RBV1FaWFFRbGdGT29MSWN6dVpJVEJ3MWJYQlo0enN6TWZyeGZ1bGJmS3hsWWVKSThCbitCdEVZYnB1RGc3NldWaUpSVU1CSTJrT3Q5aGt0MWc1NTBXT0VldjJZblpzWG5jWDZVcUZXVS82UzF0NXU4R09BeWYwdHhXOFlVSEp0Z2FGYjlCZUlBZTc3bUpUTkFBQURWekNDQTFNd2dnSTdvQU1DQVFJQ0NHVVVrVTNaV0FTMU1BMEdDU3FHU0liM0RRRUJCUVVBTUg4eEN6QUpCZ05WQkFZVEFsVlRNUk13RVFZRFZRUUtEQXBCY0hCc1pTQkpibU11TVNZd0pBWURWUVFMREIxQmNIQnNaU0JEWlhKMGFXWnBZMkYwYVc5dUlFRjFkR2h2Y21sMGVURXpNREVHQTFVRUF3d3FRWEJ3YkdVZ2FWUjFibVZ6SUZOMGIzSmxJRU5sY25ScFptbGpZWFJwYjI0Z1FYVjBhRzl5YVhSNU1CNFhEVEE1TURZeE5USXlNRFUxTmxvWERURTBNRFl4TkRJeU1EVTFObG93WkRFak1DRUdBMVVFQXd3YVVIVnlZMmhoYzJWU1pXTmxhWEIwUTJWeWRHbG1hV05oZEdVeEd6QVpCZ05WQkFzTUVrRndjR3hsSUdsVWRXNWxjeUJUZEc5eVpURVRNQkVHQTFVRUNnd0tRWEJ3YkdVZ1NXNWpMakVMTUFrR0ExVUVCaE1DVlZNd2daOHdEUVlKS29aSWh2Y05BUUVCQlFBRGdZMEFNSUdKQW9HQkFNclJqRjJjdDRJclNkaVRDaGFJMGc4cHd2L2NtSHM4cC9Sd1YvcnQvOTFYS1ZoTmw0WElCaW1LalFRTmZnSHNEczZ5anUrK0RyS0pFN3VLc3BoTWRkS1lmRkU1ckdYc0FkQkVqQndSSXhleFRldngzSExFRkdBdDFtb0t4NTA5ZGh4dGlJZERnSnYyWWFWczQ5QjB1SnZOZHk2U01xTk5MSHNETHpEUzlvWkhBZ01CQUFHamNqQndNQXdHQTFVZEV3RUIvd1FDTUFBd0h3WURWUjBqQkJnd0ZvQVVOaDNvNHAyQzBnRVl0VEpyRHRkREM1RllRem93RGdZRFZSMFBBUUgvQkFRREFnZUFNQjBHQTFVZERnUVdCQlNwZzRQeUdVakZQaEpYQ0JUTXphTittVjhrOVRBUUJnb3Foa2lHOTJOa0JnVUJCQUlGQURBTkJna3Foa2lHOXcwQkFRVUZBQU9DQVFFQUVhU2JQanRtTjRDL0lCM1FFcEszMlJ4YWNDRFhkVlhBZVZSZVM1RmFaeGMrdDg4cFFQOTNCaUF4dmRXLzNlVFNNR1k1RmJlQVlMM2V0cVA1Z204d3JGb2pYMGlreVZSU3RRKy9BUTBLRWp0cUIwN2tMczlRVWU4Y3pSOFVHZmRNMUV1bVYvVWd2RGQ0TndOWXhMUU1nNFdUUWZna1FRVnk4R1had1ZIZ2JFL1VDNlk3MDUzcEdYQms1MU5QTTN3b3hoZDNnU1JMdlhqK2xvSHNTdGNURXFlOXBCRHBtRzUrc2s0dHcrR0szR01lRU41LytlMVFUOW5wL0tsMW5qK2FCdzdDMHhzeTBiRm5hQWQxY1NTNnhkb3J5L0NVdk02Z3RLc21uT09kcVRlc2JwMGJzOHNuNldxczBDOWRnY3hSSHVPTVoydG04bnBMVW03YXJnT1N6UT09IjsKCSJwdXJjaGFzZS1pbmZvIiA9ICJld29KSW05eWFXZHBibUZzTFhCMWNtTm9ZWE5sTFdSaGRHVXRjSE4wSWlBOUlDSXlNREV5TFRBNExUQTNJREV5T2pBMU9qUTRJRUZ0WlhKcFkyRXZURzl6WDBGdVoyVnNaWE1pT3dvSkluVnVhWEYxWlMxcFpHVnVkR2xtYVdWeUlpQTlJQ0kyWm1GaE9HUmlOR05qTVdRMk5EYzBaRFZpT0RJNE1XTTBPREJtTkRVNU0yRTJNRFUyWWpobUlqc0tDU0p2Y21sbmFXNWhiQzEwY21GdWMyRmpkR2x2YmkxcFpDSWdQU0FpTVRBd01EQXdNREExTkRFek1UUTNNaUk3Q2draVluWnljeUlnUFNBaU1TNDBMamNpT3dvSkluUnlZVzV6WVdOMGFXOXVMV2xrSWlBOUlDSXhNREF3TURBd01EVTFNRGszT1RVNElqc0tDU0p4ZFdGdWRHbDBlU0lnUFNBaU1TSTdDZ2tpYjNKcFoybHVZV3d0Y0hWeVkyaGhjMlV0WkdGMFpTMXRjeUlnUFNBaU1UTTBORE0yTmpNME9EQXdNQ0k3Q2draWNISnZaSFZqZEMxcFpDSWdQU0FpWTI5dExtUmxaR0ZzYjNKa0xuSjFibTVwYm1kbWNtVmtMblpoYkhWbGNHRmphekVpT3dvSkltbDBaVzB0YVdRaUlEMGdJalUwT1RVNE5qa3lNQ0k3Q2draVltbGtJaUE5SUNKamIyMHVaR1ZrWVd4dmNtUXVjblZ1Ym1sdVoyWnlaV1FpT3dvSkluQjFjbU5vWVhObExXUmhkR1V0YlhNaUlEMGdJakV6TkRZeE5qY3pNek13TURBaU93b0pJbkIxY21Ob1lYTmxMV1JoZEdVaUlEMGdJakl3TVRJdE1EZ3RNamdnTVRVNk1qSTZNVE1nUlhSakwwZE5WQ0k3Q2draWNIVnlZMmhoYzJVdFpHRjBaUzF3YzNRaUlEMGdJakl3TVRJdE1EZ3RNamdnTURnNk1qSTZNVE1nUVcxbGNtbGpZUzlNYjNOZlFXNW5aV3hsY3lJN0Nna2liM0pwWjJsdVlXd3RjSFZ5WTJoaGMyVXRaR0YwWlNJZ1BTQWlNakF4TWkwd09DMHdOeUF4T1Rvd05UbzBPQ0JGZEdNdlIwMVVJanNLZlE9PSI7CgkiZW52aXJvbm1lbnQiID0gIlNhbmRib3giOwoJInBvZCIgPSAiMTAwIjsKCSJzaWduaW5nLXN0YXR1cyIgPSAiMCI7770=";

    /// <summary>
    /// Stays empty from a button press until the callback runs, so the result label shows nothing
    /// while a request is pending.
    /// </summary>
    private string validateRes = string.Empty;

    private DateTime startOperationTime; // tells when the validation operation began
    /// <summary>
    /// This is a default zero TimeSpan until the first callback, so the label starts at 0 seconds.
    /// </summary>
    private TimeSpan operationTimeLen; // tells how much time the operation took

    private bool waitingData; // tells if the example is waiting for data

    /// <summary>
    /// OnGUI can run several times per frame, once per GUI event. GUI.Button returns true only for
    /// the event of the click itself, so each press sends exactly one request.
    /// </summary>
    void OnGUI()
    {
        // Calculate tests area.
        GUI.BeginGroup(new Rect(boxPosX, boxPosY, 300, 260));
        // The box matches the group's 300 by 260 size, and both buttons end at y 240 and y 240,
        // inside the box.
        GUI.Box(new Rect(0, 0, 300, 260), string.Empty);

        GUI.Label(new Rect(10, 10, 280, 22), "Receipt Validation (iOS only)");

        // Show the validation result
        GUI.Label(new Rect(10, 40, 280, 22), string.Format("Validate Result: {0}", validateRes));

        // Show the operation time
        GUI.Label(new Rect(10, 70, 280, 22), string.Format("Operation time: {0} seconds", operationTimeLen.TotalSeconds));

        // Pressing again while a request is pending restarts the timer and clears the result. The
        // earlier request's callback then sets the time and result for both requests.
        if (GUI.Button(new Rect(10, 110, 280, 60), "Validate Valid Receipt"))
        {
            // Waiting data
            waitingData = true;

            // And also begins to wait
            startOperationTime = DateTime.Now;

            // Clearing the result here stops a result from an earlier run from showing while this
            // request is pending.
            validateRes = string.Empty;

            // Validate the valid receipt
            ReceiptValidator.Instance.ValidateReceipt(validReceipt, true, onReceiptValidationFinish);
        }

        // Does the same as the first button, but sends the second receipt string.
        if (GUI.Button(new Rect(10, 180, 280, 60), "Validate Invalid Receipt"))
        {
            // Waiting data
            waitingData = true;

            // And also begins to wait
            startOperationTime = DateTime.Now;

            validateRes = string.Empty;

            // Validate the invalid receipt
            ReceiptValidator.Instance.ValidateReceipt(invalidReceipt, true, onReceiptValidationFinish);
        }

        // Must pair with BeginGroup above. Drawing after this point uses full-screen coordinates
        // again.
        GUI.EndGroup();

        if (waitingData)
        {
            // Drawn outside the group in screen coordinates: a full-width bar 22 pixels high whose
            // top edge is 32 pixels above the bottom of the screen.
            GUI.Box(new Rect(0, Screen.height - 32, Screen.width, 22), "Waiting...");
        }
    }

    /// <summary>
    /// Called by ReceiptValidator when a validation finishes. The first flag says whether a verdict
    /// was obtained, and the second flag is the verdict itself.
    /// </summary>
    private void onReceiptValidationFinish(bool res, bool isValid)
    {
        // No longer waiting data
        waitingData = false;

        // Get hour therefore can get the operation time
        operationTimeLen = DateTime.Now - startOperationTime;

        // When res is false the result is Error whatever isValid holds. Only res true selects
        // between Valid and INVALID.
        if (res)
        {
            if (isValid)
            {
                validateRes = "Valid";
            }
            else
            {
                validateRes = "INVALID";
            }
        }
        else
        {
            validateRes = "Error";
        }
    }
}

// The start: the engine's part for one level. It builds the scene from the real scripts, sends the
// engine's calls and sets Input as the device and the velocity as the physics would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float step = 0.5f, trafficSpeed = 8;

    public static void Main(string[] args)
    {
        int level = args.Length > 0 ? int.Parse(args[0]) : 1;
        var ads = new GameObject();
        ads.AddComponent<AdMobAds>();
        ads.SendMessage("Start");
        new GameObject().AddComponent<LevelSlectionListener>().SelectLevel(level);
        if (LevelSlectionListener.levelsNumber != level)
        {
            Console.WriteLine("Level " + level + " is locked.");
            return;
        }

        GameObject car = Car();
        GameObject traffic = Thing("trafic", 0, 15);
        var coins = new List<GameObject>();
        for (int z = 10; z <= 80; z += 10) coins.Add(Thing("Coin", 2, z));
        GameObject checkPoint = Thing("checkPoint", 0, 150);
        var control = car.GetComponent<CarControlCS>();
        var catcher = car.GetComponent<CoinCatcher>();
        AudioSource warning = car.GetComponent<CarDetection>().audiosource;
        var body = car.GetComponent<Rigidbody>();
        catcher.audio.Play();
        car.SendMessage("Start");

        for (int n = 1; car.transform.position.z < checkPoint.transform.position.z; n++)
        {
            // The driver: full throttle, but the handbrake while warned and faster than the car ahead.
            bool brake = warning.isPlaying && body.velocity.z > trafficSpeed;
            Input.axes["Vertical"] = brake ? 0 : 1;
            if (brake) Input.buttons.Add("Jump"); else Input.buttons.Remove("Jump");
            car.SendMessage("FixedUpdate");

            // The physics: the wheels' torque less their brake moves the car along the road.
            WheelCollider wheel = control.wheels[0];
            body.velocity = new Vector3(0, 0, Math.Max(0, body.velocity.z + (wheel.motorTorque - wheel.brakeTorque) / 250 * step));
            car.transform.position += body.velocity * step;
            traffic.transform.position += new Vector3(0, 0, trafficSpeed * step);
            foreach (GameObject coin in coins)
                if (coin && car.transform.position.z >= coin.transform.position.z) car.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
            if (car.transform.position.z >= checkPoint.transform.position.z) car.SendMessage("OnTriggerEnter", checkPoint.GetComponent<Collider>());

            car.SendMessage("Update");
            ads.SendMessage("Update");
            Console.WriteLine($"step {n}: torque {wheel.motorTorque}, brake {wheel.brakeTorque}, steer {wheel.steerAngle}, " +
                $"speed {control.currentSpeed:F1} mph, pitch {car.GetComponent<AudioSource>().pitch:F2}, warning {(warning.isPlaying ? "plays" : "off")}");
        }
        Console.WriteLine($"{catcher.scoreText.text}; level complete shows: {catcher.levelComplet.gameObject.activeSelf}; " +
            $"time scale: {Time.timeScale}; LevelsLock: {PlayerPrefs.GetInt("LevelsLock")}; interstitials shown: {GoogleMobileAds.Api.InterstitialAd.shown}");
    }

    /// <summary>The level's car as its scene holds it, for the level chosen before.</summary>
    public static GameObject Car()
    {
        var car = new GameObject();
        car.AddComponent<Rigidbody>();
        car.AddComponent<AudioSource>();
        var control = car.AddComponent<CarControlCS>();
        control.maxSteer = 30;
        control.handBrakeTorque = 2000;
        control.GearRatio = new float[] { 20, 40, 60, 80, 100 };
        for (int i = 0; i < 4; i++)
        {
            control.wheels[i] = new GameObject().AddComponent<WheelCollider>();
            control.tires[i] = new GameObject();
        }
        var catcher = car.AddComponent<CoinCatcher>();
        catcher.scoreText = new GameObject().AddComponent<Text>();
        catcher.levelComplet = new GameObject().transform;
        catcher.levelComplet.gameObject.SetActive(false);
        catcher.coinscore = 5;
        catcher.audio = new GameObject().AddComponent<AudioSource>();
        catcher.audio2 = new GameObject().AddComponent<AudioSource>();
        car.AddComponent<CarDetection>().audiosource = new GameObject().AddComponent<AudioSource>();
        return car;
    }

    /// <summary>A tagged object with a collider, x across the road and z along it.</summary>
    public static GameObject Thing(string tag, float x, float z)
    {
        var thing = new GameObject { tag = tag };
        thing.AddComponent<Collider>();
        thing.transform.position = new Vector3(x, 0, z);
        return thing;
    }
}

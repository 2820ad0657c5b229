// Stand-in for the app's web server: the shape of seed.json, held in memory by DoorServer.
using System.Collections.Generic;

namespace StandIn
{
    internal class Seed
    {
        public string version;
        public List<District> districts = new List<District>();
        public List<Category> categories = new List<Category>();
        public List<Community> communities = new List<Community>();
        public List<Resident> register = new List<Resident>();
        public List<House> houses = new List<House>();
        public List<User> users = new List<User>();
    }

    internal class District { public int id; public string name; public int parentid; }
    internal class Category { public int id; public string name; }
    internal class Door { public int id; public string name; }
    internal class Unit { public string name; public List<Door> devices = new List<Door>(); }
    internal class Contact { public string name; public string tel_phone; }
    internal class Notice { public int id; public int category; public string subject; public string content; public string posttime; }

    internal class Community
    {
        public int id;
        public string name;
        public int district;
        public List<Door> gates = new List<Door>();
        public List<Unit> units = new List<Unit>();
        public List<Contact> contacts = new List<Contact>();
        public List<Notice> notices = new List<Notice>();
    }

    /// <summary>One line of the register of residents: an ID-card number and the unit it lives in.</summary>
    internal class Resident { public string idNumber; public int community; public string unit; }

    internal class SubId { public int id; public string number; public string holder; }

    internal class House
    {
        public int id;
        public int community;
        public string name;
        public string master_id;
        public string master;
        public List<SubId> subs = new List<SubId>();
    }

    /// <summary>A unit of a community: a membership, or an application when under "applications".</summary>
    internal class Place { public int community; public string unit; }

    internal class User
    {
        public string mobile;
        public string password;
        public string email;
        public string name;
        public string idNumber;
        public string uuid;
        public bool paid;
        public List<Place> units = new List<Place>();
        public List<Place> applications = new List<Place>();
    }
}

-- Stand-in for the mojoPortal host: one site, one page with two carousels, a fade show and a Nivo slider, and their images.
INSERT INTO mp_Sites (SiteID, SiteName) VALUES (1, 'Slide show demo');
INSERT INTO mp_Pages (PageID, SiteID, PageName) VALUES (1, 1, 'Home');
INSERT INTO mp_Modules (ModuleID, SiteID, PageID, ModuleDefID, ModuleTitle, Guid, SortOrder)
SELECT 1, 1, 1, ModuleDefID, 'Carousel', 'c8a7e1a2-0f53-4c1e-9d43-3b1f5a0e2a01', 1 FROM mp_ModuleDefinitions WHERE Guid = '0cd581ae-2832-4292-82d1-cb537552243b'
UNION ALL SELECT 2, 1, 1, ModuleDefID, '<span>Second</span> carousel', 'c8a7e1a2-0f53-4c1e-9d43-3b1f5a0e2a02', 2 FROM mp_ModuleDefinitions WHERE Guid = '0cd581ae-2832-4292-82d1-cb537552243b'
UNION ALL SELECT 3, 1, 1, ModuleDefID, 'Fade show', 'c8a7e1a2-0f53-4c1e-9d43-3b1f5a0e2a03', 3 FROM mp_ModuleDefinitions WHERE Guid = '7d3a5f61-2e4b-4c8d-9a1f-3b6e8c2d4f10'
UNION ALL SELECT 4, 1, 1, ModuleDefID, 'Nivo slider', 'c8a7e1a2-0f53-4c1e-9d43-3b1f5a0e2a04', 4 FROM mp_ModuleDefinitions WHERE Guid = '2b9c4e7a-6f1d-4a3b-8e5c-9d0f1a2b3c4d';
INSERT INTO ud_ImageSlideShow (Guid, ModuleID, CategoryID, Name, Url, Link, LinkTarget, IsShow, SortOrder) VALUES
('5e3d0c52-6d1a-4f7e-8a55-000000000101', 1, 0, 'Sunrise', 'seed1.png', 'http://localhost/', '_self', 1, 1),
('5e3d0c52-6d1a-4f7e-8a55-000000000102', 1, 0, 'Sunset', 'seed2.png', 'http://localhost/', '_blank', 1, 2),
('5e3d0c52-6d1a-4f7e-8a55-000000000201', 2, 0, 'Sunset', 'seed2.png', 'http://localhost/', '_self', 1, 1),
('5e3d0c52-6d1a-4f7e-8a55-000000000301', 3, 0, 'Sunrise', 'seed1.png', 'http://localhost/', '_self', 1, 1),
('5e3d0c52-6d1a-4f7e-8a55-000000000401', 4, 0, 'Sunrise', 'seed1.png', 'http://localhost/', '_self', 1, 1),
('5e3d0c52-6d1a-4f7e-8a55-000000000402', 4, 0, 'Sunset', 'seed2.png', 'http://localhost/', '_self', 1, 2);
INSERT INTO mp_ModuleSettings (ModuleID, SettingName, SettingValue) VALUES
(3, 'ShowImageWrapSetting', 'true'), (3, 'ItemVisibleOutCallbackSetting', 'fadeShow3');
